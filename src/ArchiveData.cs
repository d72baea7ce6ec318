/// <summary>
/// 本地存储
/// </summary>
public class ArchiveData
{
    /// <summary>
    /// 单例
    /// </summary>
    private static ArchiveData instance = null;

    #region 生成器

    /// <summary>
    /// 构造方法
    /// </summary>
    public ArchiveData()
    {

    }

    /// <summary>
    /// 单例生成器
    /// </summary>
    /// <returns></returns>
    public static ArchiveData GetInstance()
    {
        // Created on first call. The public constructor can make more instances, but every
        // instance reads and writes the same PlayerPrefs keys, so they never disagree.
        if (instance == null)
        {
            instance = new ArchiveData();
        }
        return instance;
    }

    #endregion

    #region 通用设置

    /// <summary>
    /// 是否打开背景音乐
    /// </summary>
    /// <param name="isOn"></param>
    public void SetMusicIsOn(bool isOn)
    {
        SetLocalArchiveData("IsMusicOn", isOn ? 1 : 0);
    }

    /// <summary>
    /// 是否打开背景音乐
    /// </summary>
    /// <returns></returns>
    public bool GetMusicIsOn()
    {
        // Switches default to 1 (on) when never saved. They are stored as 1 or 0, and any stored
        // value other than 1 reads as off. The same holds for the other switches in this region.
        int result = GetLocalArchiveData("IsMusicOn", 1);
        return result == 1;
    }

    /// <summary>
    /// 是否打开音效
    /// </summary>
    /// <param name="isOn"></param>
    public void SetSoundIsOn(bool isOn)
    {
        SetLocalArchiveData("IsSoundOn", isOn ? 1 : 0);
    }

    /// <summary>
    /// 是否打开音效
    /// </summary>
    /// <returns></returns>
    public bool GetSoundIsOn()
    {
        int result = GetLocalArchiveData("IsSoundOn", 1);
        return result == 1;
    }


    /// <summary>
    /// 是否打开背景音乐和特效
    /// </summary>
    /// <param name="isOn"></param>
    public void SetMusicAndParticle(bool isOn)
    {
        SetLocalArchiveData("musicAndParticle", isOn ? 1 : 0);
    }

    /// <summary>
    /// 是否打开背景音乐和特效
    /// </summary>
    /// <returns></returns>
    public bool GetMusicAndParticle()
    {
        int result = GetLocalArchiveData("musicAndParticle", 1);
        return result == 1;
    }

    /// <summary>
    /// 对局背景音乐
    /// </summary>
    /// <param name="isOn"></param>
    public void SetGameMusic(bool isOn)
    {
        SetLocalArchiveData("gameMusic", isOn ? 1 : 0);
    }

    /// <summary>
    /// 对局界面背景音乐
    /// </summary>
    /// <returns></returns>
    public bool GetGameMusic()
    {
        int result = GetLocalArchiveData("gameMusic", 1);
        return result == 1;
    }

    /// <summary>
    /// 大厅背景音乐
    /// </summary>
    /// <param name="isOn"></param>
    public void SetLobbyMusic(bool isOn)
    {
        SetLocalArchiveData("lobbyMusic", isOn ? 1 : 0);
    }

    /// <summary>
    /// 大厅背景音乐
    /// </summary>
    /// <returns></returns>
    public bool GetLobbyMusic()
    {
        int result = GetLocalArchiveData("lobbyMusic", 1);
        return result == 1;
    }

    /// <summary>
    /// 是否开启震动
    /// </summary>
    /// <param name="isOn"></param>
    public void SetShock(bool isOn)
    {
        // Vibration is saved under two keys, AppVibrate and gameShock. Writing both here keeps
        // GetShock and GetIsAppCanVibrate in step; calling SetIsAppCanVibrate alone lets them
        // differ.
        SetIsAppCanVibrate(isOn ? 1 : 0);
        SetLocalArchiveData("gameShock", isOn ? 1 : 0);
    }

    /// <summary>
    /// 获取震动设置情况
    /// </summary>
    /// <returns></returns>
    public bool GetShock()
    {
        int result = GetLocalArchiveData("gameShock", 1);
        return result == 1;
    }

    /// <summary>
    /// 设置提示
    /// </summary>
    /// <param name="isOn"></param>
    public void SetLoginTips(bool isOn)
    {
        SetLocalArchiveData("LoginTips", isOn ? 1 : 0);
    }

    /// <summary>
    /// 获取提示
    /// </summary>
    /// <returns></returns>
    public bool GetLoginTips()
    {
        int result = GetLocalArchiveData("LoginTips", 1);
        return result == 1;
    }


    /// <summary>
    /// 获取语言选项
    /// </summary>
    /// <returns></returns>
    public string GetSystemLanguage()
    {
        // The default is the four-letter text "null", not a null reference, so an unsaved choice
        // has to be detected by comparing against that text.
        return GetLocalArchiveData("SystemLanguage_SniperKing", "null");
    }

    /// <summary>
    /// 设置语言选项
    /// </summary>
    /// <param name="language"></param>
    public void SetSystemLanguage(GameLanguage language)
    {
        // Stored by enum member name. Renaming a GameLanguage member leaves earlier saves holding
        // a name that no longer matches.
        SetLocalArchiveData("SystemLanguage_SniperKing", System.Enum.GetName(typeof(GameLanguage), language));
    }

    #endregion

    #region 货币相关

    #region 金币

    /// <summary>
    /// 设置用户当前金币数量
    /// </summary>
    /// <param name="num"></param>
    public void SetCurrentCoinNum(int num)
    {
        // Negative amounts are stored as 0 (for example, -30 becomes 0). There is no upper limit.
        SetLocalArchiveData("CurrentCoinNum", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 获取用户金币数量
    /// </summary>
    /// <returns></returns>
    public int GetCurrentCoinNum()
    {
        // A first launch starts with 5000 coins; diamonds start at 0.
        return GetLocalArchiveData("CurrentCoinNum", 5000);
    }

    #endregion

    #region 钻石

    /// <summary>
    /// 设置用户当前钻石数量
    /// </summary>
    /// <param name="num"></param>
    public void SetCurrentDiamonNum(int num)
    {
        SetLocalArchiveData("CurrentDiamonNum", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 获取用户钻石数量
    /// </summary>
    /// <returns></returns>
    public int GetCurrentDiamonNum()
    {
        return GetLocalArchiveData("CurrentDiamonNum", 0);
    }

    /// <summary>
    /// 使用金币
    /// </summary>
    public void UseMoney(int moneyUse)
    {

    }
    #endregion

    #endregion

    #region 道具

    /// <summary>
    /// 瞄准镜道具
    /// </summary>
    /// <param name="num"></param>
    public void SetCurrentEnlargePropNum(int num)
    {
        SetLocalArchiveData("CurrentEnlargePropNum", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 瞄准镜道具
    /// </summary>
    /// <returns></returns>
    public int GetCurrentEnlargePropNum()
    {
        // Each prop starts at 1 before anything is saved. The setters clamp negatives to 0, like
        // the currencies.
        return GetLocalArchiveData("CurrentEnlargePropNum", 1);
    }

    public int GetCurrentNoWindPropNum()
    {
        return GetLocalArchiveData("CurrentNoWindPropNum", 1);
    }
    public void SetCurrentNoWindPropNum(int num)
    {
        SetLocalArchiveData("CurrentNoWindPropNum", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 稳定性道具
    /// </summary>
    /// <param name="num"></param>
    public void SetCurrentStaminPropNum(int num)
    {
        SetLocalArchiveData("CurrentStaminPropNum", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 稳定性道具
    /// </summary>
    /// <returns></returns>
    public int GetCurrentStaminPropNum()
    {
        return GetLocalArchiveData("CurrentStaminPropNum", 1);
    }

    #endregion

    #region 商城

    /// <summary>
    /// 设置商城道具的首次购买情况
    /// </summary>
    /// <param name="soldType"></param>
    public void SetShopItemFirstBuy(ShopBeSoldType soldType)
    {
        // Only Coin and Diamond have a key. For any other type this writes nothing.
        switch (soldType)
        {
            case ShopBeSoldType.Coin:
                SetLocalArchiveData("ShopBeSoldTypeCoinF", 1);
                break;
            case ShopBeSoldType.Diamond:
                SetLocalArchiveData("ShopBeSoldTypeDiamondF", 1);
                break;
        }
    }

    /// <summary>
    /// 读取商城道具的首次购买情况
    /// </summary>
    /// <param name="soldType"></param>
    /// <returns></returns>
    public bool GetShopItemFirstBuy(ShopBeSoldType soldType)
    {
        // The flag is 1 once set and defaults to 0. Types without a key always read false.
        switch (soldType)
        {
            case ShopBeSoldType.Coin:
                return GetLocalArchiveData("ShopBeSoldTypeCoinF", 0) == 1 ? true : false;
            case ShopBeSoldType.Diamond:
                return GetLocalArchiveData("ShopBeSoldTypeDiamondF", 0) == 1 ? true : false;
            default:
                return false;
        }
    }

    #endregion

    #region 设置-评分

    /// <summary>
    /// 设置5星用户情况
    /// </summary>
    /// <param name="isRated"></param>
    public void SetIsRateUsFiveStars(int isRated)
    {
        SetLocalArchiveData("isRated", isRated);
    }

    /// <summary>
    /// 获取5星用户情况
    /// </summary>
    /// <returns></returns>
    public int GetIsRateUsFiveStars()
    {
        return 0;
    }

    #endregion

    #region 关卡信息

    /// <summary>
    /// 查看lastOwnStar是不是同步
    /// </summary>
    /// <param name="num"></param>
    public void SetIsNeedUploadSingleLevelData(int num)
    {
        SetLocalArchiveData("IsNeedUploadSingleLevelData", num);
    }
    /// <summary>
    /// 查看lastOwnStar是不是同步
    /// </summary>
    /// <returns></returns>
    public int GetIsNeedUploadSingleLevelData()
    {
        // Returns -1 while nothing has been written to this key.
        return GetLocalArchiveData("IsNeedUploadSingleLevelData", -1);
    }

    /// <summary>
    /// 获取本地关卡索引
    /// </summary>
    public int GetLocalLevelIndex()
    {
        // Level numbering starts at 1 on a fresh save. The setter stores any value unchecked.
        return GetLocalArchiveData("LocalLevelIndex", 1);
    }

    /// <summary>
    /// 设置本地关卡索引
    /// </summary>
    /// <param name="levelIndex"></param>
    public void SetLocalLevelIndex(int levelIndex)
    {
        SetLocalArchiveData("LocalLevelIndex", levelIndex);
    }

    /// <summary>
    /// 单机模式的星星获得情况
    /// </summary>
    /// <returns></returns>
    public string GetSingleLevelStarState()
    {
        // Returns an empty string until a star state is saved, so callers must handle that case
        // before parsing.
        return GetLocalArchiveData("SingleLevelStarState", string.Empty);
    }

    /// <summary>
    /// 单机模式的星星获得情况
    /// </summary>
    /// <param name="levelStarState"></param>
    public void SetSingleLevelStarState(string levelStarState)
    {
        SetLocalArchiveData("SingleLevelStarState", levelStarState);
    }

    #endregion

    #region 背包

    /// <summary>
    /// 子弹类型
    /// </summary>
    /// <param name="value"></param>
    public void SetOwnBulletIdList(string value)
    {
        SetLocalArchiveData("OwnBulletIdList", value);
    }

    /// <summary>
    /// 获取拥有的子弹类型
    /// </summary>
    /// <returns></returns>
    public string GetOwnBulletIdList()
    {
        // Owned-id lists default to "1", so id 1 counts as owned from the start. This matches the
        // default selected id of 1 in GetCurrentPackageItmeId.
        return GetLocalArchiveData("OwnBulletIdList", "1");
    }

    /// <summary>
    /// 武器类型
    /// </summary>
    /// <param name="value"></param>
    public void SetOwnWeaponIdList(string value)
    {
        SetLocalArchiveData("OwnWeaponIdList", value);
    }

    /// <summary>
    /// 获取拥有的武器类型
    /// </summary>
    /// <returns></returns>
    public string GetOwnWeaponIdList()
    {
        return GetLocalArchiveData("OwnWeaponIdList", "1");
    }

    /// <summary>
    /// 瞄准镜类型
    /// </summary>
    /// <param name="value"></param>
    public void SetOwnScopeIdList(string value)
    {
        SetLocalArchiveData("OwnScopeIdList", value);
    }

    /// <summary>
    /// 获取拥有的瞄准镜类型
    /// </summary>
    /// <returns></returns>
    public string GetOwnScopeIdList()
    {
        return GetLocalArchiveData("OwnScopeIdList", "1");
    }

    /// <summary>
    /// 读取用户使用的武器ID
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetCurrentPackageItmeId(PackageItemType type)
    {
        // Keys here must stay spelled exactly as written, or values players already saved under
        // them are no longer found. Types not listed return 1.
        int result = 1;
        switch (type)
        {
            case PackageItemType.Weapon:
                result = GetLocalArchiveData("LoaclWeaponId", 1);
                break;
            case PackageItemType.Bullet:
                result = GetLocalArchiveData("LocakBulletId", 1);
                break;
            case PackageItemType.SniperScope:
                result = GetLocalArchiveData("LocakScopeId", 1);
                break;
        }
        return result;
    }

    /// <summary>
    /// 设置用户使用的武器ID
    /// </summary>
    /// <param name="type">武器类型</param>
    /// <param name="id"></param>
    public void SetCurrentPackageItemId(PackageItemType type, int id)
    {
        // Must use the same keys as GetCurrentPackageItmeId. Types not listed are ignored.
        switch (type)
        {
            case PackageItemType.Weapon:
                SetLocalArchiveData("LoaclWeaponId", id);
                break;
            case PackageItemType.Bullet:
                SetLocalArchiveData("LocakBulletId", id);
                break;
            case PackageItemType.SniperScope:
                SetLocalArchiveData("LocakScopeId", id);
                break;
        }
    }

    #endregion

    #region 礼物

    /// <summary>
    /// 设置礼物最后一次换取的日期
    /// </summary>
    public void SetGiftServerCoinConvertDate()
    {
        // Saved as an int built from local DateTime.Now by GameUtility.ConvertDateTimeInt. The
        // getter returns 0 when nothing was saved.
        int currentTime = GameUtility.ConvertDateTimeInt(System.DateTime.Now);
        SetLocalArchiveData("GiftServerCoinConvertDate", currentTime);
    }

    /// <summary>
    /// 获取礼物最后一次换取的日期
    /// </summary>
    public int GetServerGiftCoinConvertDate()
    {
        return GetLocalArchiveData("GiftServerCoinConvertDate", 0);
    }
    #endregion

    #region 红心

    /// <summary>
    /// 设置本地用户红心
    /// </summary>
    /// <param name="num"></param>
    public void SetRedHeartNum(int num)
    {
        // Negatives are stored as 0. There is no cap at GameConfig.redHeartNum here.
        SetLocalArchiveData("RedHeartNumsold", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 获取本地崩溃前的红心数量
    /// </summary>
    /// <returns></returns>
    public int GetRedHeartNum()
    {
        // A new save starts full at GameConfig.redHeartNum (5). The key name must stay as written
        // to keep existing counts.
        return GetLocalArchiveData("RedHeartNumsold", GameConfig.redHeartNum);
    }

    /// <summary>
    /// 离开时最后的时间点
    /// </summary>
    /// <param name="time"></param>
    public void SetRedHeartLoseTime(string time)
    {
        SetLocalArchiveData("SpentRedHeartTimeold", time);
    }

    /// <summary>
    /// 获取红心消费时最后的时间点
    /// </summary>
    /// <returns></returns>
    public string GetRedHeartLoseTime()
    {
        // The default is the text "0" when no time was saved.
        return GetLocalArchiveData("SpentRedHeartTimeold", "0");
    }

    #endregion

    #region 幸运壳抽奖

    /// <summary>
    /// 设置抽奖最后一次换取的日期
    /// </summary>
    public void SetLuckDrawServerCoinConvertDate()
    {
        // Same int time format as the gift date. 0 is returned until this is first saved.
        int currentTime = GameUtility.ConvertDateTimeInt(System.DateTime.Now);
        SetLocalArchiveData("LuckDrawServerCoinConvertDate", currentTime);
    }

    /// <summary>
    /// 获取抽奖最后一次换取的日期
    /// </summary>
    public int GetLuckDrawServerCoinConvertDate()
    {
        return GetLocalArchiveData("LuckDrawServerCoinConvertDate", 0);
    }
    #endregion

    #region 免费金币

    /// <summary>
    /// 设置最后一次领取免费金币的时间
    /// </summary>
    public void SetLastRecieveFreeCoinTimeDate()
    {
        // Same int time format as above, with 0 returned until the first save.
        int currentTime = GameUtility.ConvertDateTimeInt(System.DateTime.Now);
        SetLocalArchiveData("LastRecieveFreeCoinTimeDate", currentTime);
    }

    /// <summary>
    /// 获取最后一次领取免费金币的时间
    /// </summary>
    public int GetLastRecieveFreeCoinTimeDate()
    {
        return GetLocalArchiveData("LastRecieveFreeCoinTimeDate", 0);
    }

    #endregion

    #region 联网数据

    /// <summary>
    /// 设置用户网络模式下的胜场数量
    /// </summary>
    /// <param name="num"></param>
    public void SetNetworkWinNum(int num)
    {
        // Wins and games played each clamp negatives to 0 on their own. Nothing here keeps wins at
        // or below games played.
        SetLocalArchiveData("NetWorkWinNum", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 获取用户网络模式下的胜场数量
    /// </summary>
    /// <returns></returns>
    public int GetNetworkWinNum()
    {
        return GetLocalArchiveData("NetWorkWinNum", 0);
    }


    /// <summary>
    /// 设置用户网络模式下的比赛场数
    /// </summary>
    /// <param name="num"></param>
    public void SetNetworkPlayNum(int num)
    {
        SetLocalArchiveData("NetworkPlayNum", num < 0 ? 0 : num);
    }

    /// <summary>
    /// 获取用户网络模式下的比赛场数
    /// </summary>
    /// <returns></returns>
    public int GetNetworkPlayNum()
    {
        return GetLocalArchiveData("NetworkPlayNum", 0);
    }
    #endregion

    #region 对局数据

    /// <summary>
    /// 经典模式的关卡数
    /// </summary>
    /// <returns></returns>
    public int GetClassicLevelIndex()
    {
        // Classic mode also starts at level 1 on a fresh save.
        return GetLocalArchiveData("ClassicLevelIndex", 1);
    }

    /// <summary>
    /// 设置经典模式的关卡数
    /// </summary>
    /// <param name="index"></param>
    public void SetClassicLevelIndex(int index)
    {
        SetLocalArchiveData("ClassicLevelIndex", index);
    }

    #endregion

    #region 特惠礼包

    #region 签到宝藏

    /// <summary>
    /// 签到次数
    /// </summary>
    /// <param name="num"></param>
    public void SetSignInDayNum(int num)
    {
        // Clamped to 0..7 in two steps: 9 becomes 7, and -2 becomes 0.
        num = num > 7 ? 7 : num;
        num = num < 0 ? 0 : num;
        SetLocalArchiveData("GetSignInDayNum", num);
    }

    /// <summary>
    /// 获得签到次数
    /// </summary>
    /// <returns></returns>
    public int GetSignInDayNum()
    {
        return GetLocalArchiveData("GetSignInDayNum", 0);
    }

    /// <summary>
    /// 最后一次签到时间
    /// </summary>
    /// <param name="dateTime"></param>
    public void SetSignInDateTime(string dateTime)
    {
        SetLocalArchiveData("GetSignInDateTime", dateTime);
    }

    /// <summary>
    /// 获得最后一次签到时间
    /// </summary>
    /// <returns></returns>
    public string GetSignInDateTime()
    {
        // The default is DateTime.MinValue turned to text by ToString, which follows the current
        // culture. Parse it under the same culture or parsing may fail; the two show-time getters
        // below work the same way.
        return GetLocalArchiveData("GetSignInDateTime", System.DateTime.MinValue.ToString());
    }

    /// <summary>
    /// 设置宝藏最后一次展示的时间
    /// </summary>
    /// <param name="dateTime"></param>
    public void SetSignInLastShowDateTime(string dateTime)
    {
        SetLocalArchiveData("SignInLastShowDateTime", dateTime);
    }

    /// <summary>
    /// 获取宝藏最后一次展示的时间
    /// </summary>
    /// <returns></returns>
    public string GetSignInLastShowDateTime()
    {
        return GetLocalArchiveData("SignInLastShowDateTime", System.DateTime.MinValue.ToString());
    }

    #endregion

    #region 超值礼包

    /// <summary>
    /// 设置超值礼包最后一次展示的时间
    /// </summary>
    /// <param name="dateTime"></param>
    public void SetSpecialBoxShowDateTime(string dateTime)
    {
        SetLocalArchiveData("SpecialBoxShowDateTime", dateTime);
    }

    /// <summary>
    /// 获取超值礼包最后一次展示的时间
    /// </summary>
    /// <returns></returns>
    public string GetSpecialBoxShowDateTime()
    {
        return GetLocalArchiveData("SpecialBoxShowDateTime", System.DateTime.MinValue.ToString());
    }

    #endregion

    #endregion

    #region app通用设置

    /// <summary>
    /// 是否打开震动
    /// </summary>
    /// <returns></returns>
    public bool GetIsAppCanVibrate()
    {
        // Defaults to 1, so vibration is on until switched off.
        int result = GetLocalArchiveData("AppVibrate", 1);
        return result == 1;
    }

    /// <summary>
    /// 是否打开震动
    /// </summary>
    /// <param name="num"></param>
    public void SetIsAppCanVibrate(int num)
    {
        SetLocalArchiveData("AppVibrate", num);
    }

    #endregion

    #region 评分

    /// <summary>
    /// 读取本地评分情况
    /// </summary>
    /// <returns></returns>
    public bool GetIsRateUs()
    {
        // Only a stored 1 counts as rated. SetRateUs writes 1 to this key.
        int isRate = GetLocalArchiveData("IsRateUsInThisGameLocal", 0);
        return isRate == 1;
    }

    /// <summary>
    /// 写入本地评分情况true
    /// </summary>
    public void SetRateUs()
    {
        SetLocalArchiveData("IsRateUsInThisGameLocal", 1);
    }
    #endregion

    #region 存储数据接口

    /// <summary>
    /// 设置本地存档 int 类型 的数据
    /// </summary>
    /// <param name="key">数据的键</param>
    /// <param name="value">数据的值</param>
    private void SetLocalArchiveData(string key, int value)
    {
        // PlayerPrefs holds writes in memory until PlayerPrefs.Save or a normal quit, so a crash
        // can lose recent changes.
        UnityEngine.PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// 设置本地存档 float 类型 的数据
    /// </summary>
    /// <param name="key">数据的键</param>
    /// <param name="value">数据的值</param>
    private void SetLocalArchiveData(string key, float value)
    {
        UnityEngine.PlayerPrefs.SetFloat(key, value);
    }

    /// <summary>
    /// 设置本地存档 string 类型 的数据
    /// </summary>
    /// <param name="key">数据的键</param>
    /// <param name="value">数据的值</param>
    private void SetLocalArchiveData(string key, string value)
    {
        UnityEngine.PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// 获取本地存档的 int 类型 数据
    /// </summary>
    /// <param name="key">数据的键</param>
    /// <param name="defaultValue">无此数据时所返回的默认值</param>
    /// <returns></returns>
    private int GetLocalArchiveData(string key, int defaultValue)
    {
        // The default is returned when the key is missing. Read each key with the same type it was
        // written with, since a getter of a different type also returns the default.
        return UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
    }

    /// <summary>
    /// 获取本地存档的 float 类型 数据
    /// </summary>
    /// <param name="key">数据的键</param>
    /// <param name="defaultValue">无此数据时所返回的默认值</param>
    /// <returns></returns>
    private float GetLocalArchiveData(string key, float defaultValue)
    {
        return UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
    }

    /// <summary>
    /// 获取本地存档的 string 类型 数据
    /// </summary>
    /// <param name="key">数据的键</param>
    /// <param name="defaultValue">无此数据时所返回的默认值</param>
    /// <returns></returns>
    private string GetLocalArchiveData(string key, string defaultValue)
    {
        return UnityEngine.PlayerPrefs.GetString(key, defaultValue);
    }

    private void DeletePrefsValue(string key)
    {
        UnityEngine.PlayerPrefs.DeleteKey(key);
    }
    #endregion
}
