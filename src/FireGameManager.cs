/*
 * Holds per-level scoring and bullet values and produces random wind for a shot. The singleton
 * exists only after InitGameManager creates it on a new GameObject. GetPowerOfWind() reads the
 * level info that InitLocalLevelInfo stores, so InitLocalLevelInfo must be called first. Both wind
 * methods push the chosen magnitude to GameManager for display. The two prop methods change
 * GameManager's wind or target placement and record that the prop was used.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// << 射艺管理单列 >>
/// </summary>
public class FireGameManager : MonoBehaviour
{
    public int nowLevelNeedRingNumber = 10;//当前关卡达到全三星需要的环数
    public int _totalHittedRingNumber = 0;//当前击中的环数

    public int nowLevelBronzeMedalNeedRingNum = 0;//当前关卡完成三星的基本要求环数

    /// <summary>
    /// Set only by InitGameManager; GetInstance returns null before that call.
    /// </summary>
    private static FireGameManager instance = null;
    private int _bulletNum = 0;
    int _currentBulletNum = 0;

    public LocalGameLevelInfo _localGameLevelInfo;

    public bool isUsedBigProp = false;
    public bool isUsedNoWindProp = false;

    public int BulletNum
    {
        get
        {
            return _bulletNum;
        }
        set
        {
            _bulletNum = value;
        }
    }

    //获取单例
    public static FireGameManager GetInstance()
    {
        return instance;
    }
    //初始化单例，不需要调
    public static void InitGameManager()
    {
        // A MonoBehaviour lives on a GameObject, so the instance gets one of its own.
        instance = new GameObject("FireGameManager").AddComponent<FireGameManager>();
    }

    public void InitLocalLevelInfo(LocalGameLevelInfo llgi)
    {
        _localGameLevelInfo = llgi;
        nowLevelNeedRingNumber = llgi.targetTotalScore;
        // eachStarTargetScore needs at least one entry, because entry 0 becomes the basic
        // requirement.
        nowLevelBronzeMedalNeedRingNum = llgi.eachStarTargetScore[0];

        // _currentBulletNum is filled from the level, but it is a separate field from the one
        // behind BulletNum.
        _currentBulletNum = llgi.totalBulletNum;
    }

   

    //获取风速
    public Vector3 GetPowerOfWind()
    {
        // Fewer than two entries means no wind: the display value is set to 0 and a zero vector is
        // returned.
        if (_localGameLevelInfo.windPower.Count < 2)
        {
            GameManager.Instance.windPower2UI = 0;
            return Vector3.zero;
        }
        Vector3 wind;
        float minWind = _localGameLevelInfo.windPower[0];
        float maxWind = _localGameLevelInfo.windPower[1];
        
        float realWindPower = Random.Range(minWind,maxWind);
        // Random.Range on ints excludes the max, so values 0..99 split evenly between 1 and -1.
        // Both axes share one magnitude, so a magnitude of 0.3 can yield (0.3, -0.3, 0).
        int signX = Random.Range(0, 100) >= 50 ? 1 : -1;
        int signY = Random.Range(0, 100) >= 50 ? 1 : -1;
        wind = new Vector3(realWindPower * signX, realWindPower * signY, 0f);
        GameManager.Instance.windPower2UI = realWindPower;
        Debug.Log("windPower2UI     "+ GameManager.Instance.windPower2UI);
        return wind;
    }

    /// <summary>
    /// 仅经典模式
    /// </summary>
    public Vector3 GetPowerOfWind(GameMode gamemode)
    {
        Vector3 wind;
        // The magnitude is drawn from a 0.6-wide range ending at the classic level's wind value; a
        // value of 1.0 gives 0.4 to 1.0.
        float minWind = GamePlayData.Instance.currentClassicLevelInfo.windPower - 0.6f;
        float maxWind = GamePlayData.Instance.currentClassicLevelInfo.windPower;

        float realWindPower = Random.Range(minWind, maxWind);
        int signX = Random.Range(0, 100) >= 50 ? 1 : -1;
        int signY = Random.Range(0, 100) >= 50 ? 1 : -1;
        wind = new Vector3(realWindPower * signX, realWindPower * signY, 0f);
        GameManager.Instance.windPower2UI = realWindPower;
        return wind;
    }

    public void UseNoWindProp()
    {
        GameManager.Instance.UpdateWindPower(true);
        isUsedNoWindProp = true;
    }

    //扩大靶子
    public void UseBigProp()
    {
        var rootpos = GameManager.Instance.targetModelRootTransform.transform.position;
        // Halving z moves the target root halfway toward z = 0, for example from 100 to 50, while
        // x and y stay the same.
        GameManager.Instance.targetModelRootTransform.transform.position = new Vector3(rootpos.x, rootpos.y, rootpos.z / 2);
        LandMarks.instace.UpdateScale(true);
        isUsedBigProp = true;
    }
}
