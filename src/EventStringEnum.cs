/// <summary>
/// 事件名
/// </summary>
public class EventStringEnum
{
    /// <summary> 游戏结束事件-用于通知排行榜更新 </summary>
    public const string OnGameEnd = "On_Game_End";

    /// <summary> 玩家开完枪或能开下一枪了 </summary>
    public const string OnPlayerFiredOrCanStartNextFire = "On_PlayerFiredOrCanStartNextFire";

    /// <summary> 资源值变化了 </summary>
    public const string OnAssetNumChanged = "On_Asset_Num_Changed";

    #region 背包

    /// <summary> 背包物件 类型改变 </summary>
    public const string OnPackageItemTypeChanged = "On_PackageItem_Type_Changed";

    /// <summary> 背包物件 类型改变 </summary>
    public const string OnPackageGoodsTypeChanged = "On_Package_Goods_Type_Changed";

    /// <summary> 背包物件选择改变了 </summary>
    public const string OnPackageSelectedChanged = "On_Package_Selected_Changed";

    /// <summary> 选择的武器改变了 </summary>
    public const string OnSelectedWeaponChanged = "On_Selected_Weapon_Changed";

    /// <summary> 选择的瞄准镜改变了 </summary>
    public const string OnSelectedScopeChanged = "On_Selected_Scope_Changed";

    /// <summary> 选择的子弹改变了 </summary>
    public const string OnSelectedBulletChanged = "On_Selected_Bullet_Changed";

    #endregion

    /// <summary> 音量改变了 </summary>
    public const string OnSoundVloumeChanged = "On_Sound_Vloume_Changed";

    /// <summary> 道具数量改变了 </summary>
    public const string OnPropNumBeChanged = "On_Prop_Num_Changed";

    /// <summary> 谷歌获取头像成功了 </summary>
    public const string OnGoogleHeadLoadSuccess = "On_Google_HeadLoad_Success";

    /// <summary> 谷歌有玩家匹配成功 </summary>
    public const string OnPlayerMatchSuccessed = "On_Google_Match_Success";

    /// <summary> 谷歌获取其他玩家头像成功了 </summary>
    public const string OnGoogleHeadLoadSuccess_Other = "On_Google_HeadLoad_Success_Other";

    /// <summary> 红心发生改变 </summary>
    public const string OnRedHeartNumChanged = "On_RedHeart_Num_Changed";

    /// <summary> Facebook玩家信息改变 </summary>
    public const string OnFacebookPlayerInfoChanged = "On_Facebook_Player_Info_Changed";

    /// <summary> FaceBook的玩家列表发生改变 </summary>
    public const string OnFacebookPlayersListChanged = "On_Facebook_Players_List_Changed";

    /// <summary> Google支付成功了 </summary>
    public const string OnGooglePlayPurchaseSuccessed = "On_GooglePlay_Purchase_Successed";

    /// <summary> Google支付失败了 </summary>
    public const string OnGooglePlayPurchaseFailed = "On_GooglePlay_Purchase_Failed";

    /// <summary> 商城界面的返回按钮是否显示 </summary>
    public const string IsShowBottomBackBtn = "Is_Show_Bottom_Back_Btn";

    /// <summary> 某个物品是不是第一次购贩卖 </summary>
    public const string IsFirstBuyShopItem = "Is_First_Buy_Shop_Item";

    /// <summary> 邮箱的email条数发生改变 </summary>
    public const string OnEmailNumChanged = "On_Email_Num_Changed";

    /// <summary> 当游戏从房间跳转到正在游戏的界面的时候 </summary>
    public const string OnNetworkPlayerStartGame = "On_NetworkPlayer_Start_Game";
    

    #region PlayFab相关的事件

    /// <summary> 加入大厅成功啦 </summary>
    public const string OnEvent_JoinedLobby = "On_Event_Joined_Lobby";

    /// <summary> PlayFab的自己的信息改变了 </summary>
    public const string OnPlayFabSelfInfoChanged = "On_PlayFab_PlayferInfo_Changed";

    /// <summary> PlayFab排行榜改变了 </summary>
    public const string OnPlayFabLeaderBoardChanged = "On_PlayFab_LeaderBoard_Changed";
    
    /// <summary> 排行榜玩家数据 </summary>
    public const string OnLeaderboardPlayerInfoChanged = "On_Leaderboard_PlayFab_PlayferInfo_Changed";
    #endregion

    /// <summary> 当游戏切換到后台运行的时候 </summary>
    public const string OnApplicationRunInBackground = "On_Application_Run_InBackground";

    /// <summary> 当玩家退出了游戏 </summary>
    public const string OnPlayerLeavedTheGame_Network = "OnPlayerLeavedTheGame_Network";

    /// <summary> 玩家自己退出了游戏 </summary>
    public const string OnPlayerLeavedTheGame_Self = "OnPlayerLeavedTheGame_Self";

    /// <summary> 玩家开枪超时提示 </summary>
    public const string OnPlayerFireTimeOutTips = "On_Player_time_out_tips";

    /// <summary> 玩家掉线了 </summary>
    public const string OnPlayerOffLine = "On_Player_Offline";

    /// <summary> 是不是支持购买豪华大礼包 </summary>
    public const string IsBuyGiftBox = "Buy_Gift_Box";

    /// <summary> 广告关闭事件 </summary>
    public const string AdsWasBeClosed = "On_Event_Ads_WasBeClose";
}
