/// <summary>
/// Gathers game-wide tuning values in one place: frame rate, camera, aiming, wind, fire-wait
/// timers, matchmaking, heart limits, store links and ad settings. Many are compile-time constants,
/// which are copied into calling code at build time. The rest are static readonly fields or
/// properties evaluated at run time. realScreenWidth recomputes a reference width from the current
/// screen on every read. The store links join a base address with the app identifier or the iOS id.
/// redHeartNum is also the heart count ArchiveData returns before any value is saved.
/// </summary>
public class GameConfig
{
    #region 游戏基础配置

    // 是否为调试模式
    public static readonly bool isDebuged = false;

    // 是否显示fps信息
    public static readonly bool isShowFps = false;

    // 目标帧率
    public static readonly int targetFrameRate = 60;

    #endregion

    #region 物件参数

    /// <summary> 摄像机移动时的速度 </summary>
    public const float camerMoveSpeed = 0.5f;

    /// <summary>当子弹射击目标时判断的差值距离</summary>
    public const float bulletHitTargetDistance = 0.05f;

    /// <summary>目标圈的半径</summary>
    public const float targetRadius = 0.0615f;

    /// <summary>风力属性数值要调小来控制在一个合理的范围</summary>
    public const float windPowerMax = 0.011f;

    /// <summary>风力属性增加范围改变</summary>
    public const float windPowerAddProportion = 10000;

    /// <summary>动画播放的时候速度放小到这样</summary>
    public const float animatorSlowSpeed = 0.25f;

    /// <summary>等待player时长</summary>
    public const float waitTimeWithOutPlayer = 1f;

    /// <summary>
    /// Reference UI width derived from the live screen aspect ratio, with a floor value for tall,
    /// narrow screens.
    /// </summary>
    public static float realScreenWidth
    {
        get
        {
            // The float cast is needed because integer division of width by height would
            // truncate the ratio, giving 0 for any portrait screen.
            if (((float)(UnityEngine.Screen.width) / UnityEngine.Screen.height) < 0.565f)
            {
                // Screens narrower than the cutoff all report 750. For example, 1080x1920 gives a
                // ratio of 0.5625.
                return 750;
            }
            // Otherwise the width scales against a fixed 1334 height: 1536x2048 (0.75) gives
            // 1000.5, and 1920x1080 gives about 2371.6. At the cutoff the result jumps from 750 to
            // about 753.7. A zero height makes the float ratio infinite or NaN, which skips the
            // cutoff branch and is returned as is.
            return 1334 * ((float)UnityEngine.Screen.width / UnityEngine.Screen.height);
        }
    }


    /// <summary>摄像机的FOV</summary>
    public const float sceneCameraFOV = 70f;
    /// <summary>摄像机的FOV</summary>
    public const float sceenCamerFovAdd = -25f;

    #region 瞄准镜
    /// <summary>瞄准镜总属性的时候增加30度的视野</summary>
    public const float scopeFOVAddTotalAttribute = 30;

    /// <summary>瞄准镜放大比例</summary>
    public const float scopeFOVTotalAddProportion = 100;
    #endregion

    /// <summary>联网的时候等待玩家开枪时间</summary>
    public const float networkWaitForFire = 25f;

    /// <summary>单机模式等待玩家开枪的时间</summary>
    public const float singleWaitForFire = 10f;

    #endregion

    #region 联网模式相关参数

    /// <summary>当需要修改匹配时间的时候改变这个数值就行</summary>
    public const float changeNum = 4;

    /// <summary>重置子弹飞行时间（改变飞行速度）</summary>
    public const float bulletMoveSpeed = 1;

    /// <summary>子弹的穿甲总属性增加15%</summary>
    public const float bulletAddTotalAttribute = 15;

    /// <summary>子弹穿甲总属性比例</summary>
    public const float bulletTotalAddProportion = 200;

    /// <summary>匹配超时时间</summary>
    public const float matchWaitTimeToAI = 12f;

    #endregion

    #region Facebook配置

    /// <summary> Facebook能否登录成功（控制App的审核） </summary>
    public const bool isFacebookCanLogin = false;

    /// <summary>是不是测试Facebook</summary>
    public const bool isTestFacebook = false;

    #endregion

    #region 其他配置

    /// <summary> 是否显示连接状况 </summary>
    private static bool isShowState = false;

    /// <summary> 为红心的最大数量 </summary>
    public const int redHeartNum = 5;

    /// <summary> 为流失红心需要的时间 </summary>
    public const float toAddRedHeartTimeSpent = 5 * 60f;

    /// <summary> 排行榜玩家人数 </summary>
    public const int leagueMatchPlayerNum = 8;

    /// <summary>谷歌邮箱</summary>
    public const string emailUrl = "support@mail.example";

    /// <summary>目标最少能骗到星星数</summary>
    public const int targetMinStarNum = 5;

    #endregion


    #region 平台配置

    /// <summary>谷歌评分域名</summary>
    private static string googleUrl = "https://play.google.com/store/apps/details?id=";

    /// <summary> 谷歌评分地址 </summary>
    public static string GoogleRateUrl { get { return googleUrl + UnityEngine.Application.identifier; } }

    /// <summary> ios Id </summary>
    private static readonly string s_iOSId = "0000000000";

    // 更多游戏
    public static readonly string MoreGameAndroidUrl = "https://play.google.com/store/apps/dev?id=0000000000000000000";

    /// <summary>
    /// Static readonly fields initialise in textual order, so s_iOSId must stay declared above both
    /// iOS links. If it were moved below them, they would read null and end with nothing after the
    /// prefix.
    /// </summary>
    public static readonly string MoreGameIOSUrl = "itms-apps://itunes.apple.com/app/id" + s_iOSId;

    // 用户评分
    public static readonly string RateGameAndroidUrl = "market://details?id=" + UnityEngine.Application.identifier;

    /// <summary>
    /// Same address as MoreGameIOSUrl, built from the same id.
    /// </summary>
    public static readonly string RateGameIosUrl = "itms-apps://itunes.apple.com/app/id" + s_iOSId;

    /// <summary>
    /// Exposes the private isShowState flag. Nothing in this class assigns it after its false
    /// initialiser.
    /// </summary>
    public static bool isShowPhotonState { get { return isShowState; } }

    #endregion

    #region 广告相关参数

    /// <summary>观看视频后的额外奖励</summary>
    public static readonly int watchVideoRewardNum = 1000;

    /// <summary>是不是测试广告模式</summary>
    public static readonly bool isTestAdsMode = true;

    #endregion

    #region 新版关卡系统配置

    /// <summary>每个地区的关卡数</summary>
    public static readonly int eachMapLevelCount = 20;

    /// <summary>广告插频操作 每？次插一次</summary>
    public static readonly int interAdsToVideoAdsPer = 3;

    #endregion

    /// <summary> 标准宽高比 </summary>
    public static readonly float standard_aspect = 0.5622189f;

    /// <summary>是否显示角标</summary>
    public static readonly bool isShowCornerMark = false;
}
