/*
 * A scene-wide helper component reached through a static instance that is set in Awake and cleared
 * on destroy, alongside static utilities that need no instance. Delayed callbacks run as
 * coroutines on this object, and a shared stop counter lets stopAllDelayTime cancel the ones
 * already waiting. The time helpers count seconds from the Unix epoch on the local clock, and the
 * reward checks compare those values with timestamps read from ArchiveData. The rest searches and
 * clears the transform hierarchy, formats durations, parses hex colors and saves screenshots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System.IO;
using System;

public class GameUtility : MonoBehaviour {
    #region 获取赠送金币当前时间是否可以赠送
    private static GameUtility instance;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        instance = this;
    }

    public static GameUtility GetInstance()
    {
        return instance;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// The returned Coroutine can be passed to StopCoroutine. With isInGame set, the callback runs
    /// only if GameManager.Instance evaluates true when the wait ends.
    /// </summary>
    public Coroutine DelayTime(float time, Action callBack, bool isInGame = false)
    {
        return StartCoroutine(DelayTimeCoroutine(time, callBack, isInGame));
    }

    /// <summary>
    /// The argument is captured at call time, and there is no isInGame check.
    /// </summary>
    public void DelayTime<T>(float time, Action<T> callBack, T arg1)
    {
        StartCoroutine(DelayTimeCoroutine(time, callBack, arg1));
    }

    // StopCoroutine by name does not stop coroutines started from an IEnumerator, as DelayTime's are,
    // so the ones waiting when this is called drop their callbacks instead.
    private int _delayTimeStops = 0;
    public void stopAllDelayTime()
    {
        _delayTimeStops++;
    }

    public void DelayTimeChangeSkin(float time,Action callBack)
    {
        // This delay ignores stopAllDelayTime, because its coroutine keeps no snapshot of the
        // counter.
        StartCoroutine(DelayTimechangeSkinCoroutine(time,callBack));
    }

    IEnumerator DelayTimechangeSkinCoroutine(float time,Action callBack)
    {
        yield return new WaitForSeconds(time);
        if (callBack != null)
        {
            callBack();
        }
    }

    IEnumerator DelayTimeCoroutine(float time, Action callBack, bool isInGame)
    {
        // The snapshot is taken before the wait, so a stop during the wait drops the callback,
        // while delays started after the stop are unaffected. Example: snapshot 2,
        // stopAllDelayTime makes it 3, and nothing runs.
        int stops = _delayTimeStops;
        yield return new WaitForSeconds(time);
        if (callBack != null && stops == _delayTimeStops)
        {
            if ((isInGame && GameManager.Instance) || isInGame == false)
            {
                callBack();
            }
        }
    }

    IEnumerator DelayTimeCoroutine<T>(float time, Action<T> callBack, T arg1)
    {
        int stops = _delayTimeStops;
        yield return new WaitForSeconds(time);
        if (callBack != null && stops == _delayTimeStops)
        {
            callBack(arg1);
        }
    }

    //查找子物体
    public static Transform FindDeepChild(GameObject target_parent, string childName)
    {
        Transform child = null;
        // Transform.Find checks direct children first, and only then is each child's subtree
        // searched in order, so a shallower match wins at each level; null means no match
        // anywhere.
        child = target_parent.transform.Find(childName);
        if (child == null)
        {
            foreach (Transform c in target_parent.transform)
            {
                child = FindDeepChild(c.gameObject, childName);
                if (child != null)
                {
                    return child;
                }
            }
        }
        return child;
    }

    public static T FindDeepChild<T>(GameObject target_parent, string childName) where T : Component
    {
        // Null is returned both when no child matches and when the matching child has no T.
        Transform child = FindDeepChild(target_parent, childName);
        if (child != null)
        {
            return child.GetComponent<T>();
        }
        return null;
    }

    public static void DeleteAll(Transform tf)
    {
        List<GameObject> children = new List<GameObject>();
        for (int i = 0; i < tf.childCount; i++)
        {
            children.Add(tf.GetChild(i).gameObject);
        }
        foreach (GameObject child in children)
        {
            // Destroy takes effect after the current frame's update, so the children are still
            // under tf until then.
            Destroy(child);
        }
    }

    public void CreateDoMoveTips(string content)
    {
        GameObject tips = Instantiate(ResourceManager.GetInstance().GetTips());
    }

    public static int ConvertDateTimeInt(System.DateTime time)
    {
        // A DateTime of unspecified kind is treated as UTC by ToLocalTime, so startTime is the
        // Unix epoch on the local clock, and subtracting it from local time gives Unix seconds,
        // truncated by the int cast.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    public static long ConvertDateTimeInt_MillSeconds(System.DateTime time)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (long)(time - startTime).TotalMilliseconds;
    }

    public static System.DateTime GetTimeByTimeStap(string timeStap)
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); //  当地时区 
        // Appending seven zeros multiplies the seconds by 10,000,000 to get 100-nanosecond ticks.
        // Example: "90" becomes 900000000 ticks, or 90 seconds. long.Parse throws on non-digit
        // text.
        long lTime = long.Parse(timeStap + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return startTime.Add(toNow);
    }

    //今天是否可以赠送金币
    public static bool GetNowTimeHourIsOver6ColockCanSendGift()
    {
        // A stored timestamp of 100 or less skips the time comparison and allows the gift at once.
        if (ArchiveData.GetInstance().GetServerGiftCoinConvertDate() <= 100)
        {
            return true;
        }
        System.DateTime time = System.DateTime.Now;     //当前时间
        System.DateTime lastRecieveTime = GetTimeByTimeStap(ArchiveData.GetInstance().GetServerGiftCoinConvertDate() + "");
        Debug.Log(string.Format("now  day{0} hour {1}  minute {2} seconds {3}", System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second));
        Debug.Log(string.Format("lastRecieve day{0} hour {1}  minute {2} seconds {3}", lastRecieveTime.Day, lastRecieveTime.Hour, lastRecieveTime.Minute, lastRecieveTime.Second));
        // True only from 06:00 local time, and only when the last claim was on another day of the
        // month or before 06:00 today. Example: claimed 05:30 today, now 07:00 gives true; claimed
        // 06:10 today gives false.
        return (time.Hour >= 6) && (lastRecieveTime.Day != time.Day || (lastRecieveTime.Day == time.Day && lastRecieveTime.Hour < 6));
    }

    //今天是否可以抽奖幸运转盘
    public static bool GetNowTimeHourIsOver6ColockCanLuckDraw()
    {
        // Same rule as the gift check, but using the lucky-draw timestamp and whole dates.
        if (ArchiveData.GetInstance().GetLuckDrawServerCoinConvertDate() <= 100)
        {
            return true;
        }
        System.DateTime time = System.DateTime.Now;     //当前时间
        System.DateTime lastRecieveTime = GetTimeByTimeStap(ArchiveData.GetInstance().GetLuckDrawServerCoinConvertDate() + "");
        Debug.Log(string.Format("now  day{0} hour {1}  minute {2} seconds {3}", System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second));
        Debug.Log(string.Format("lastRecieve day{0} hour {1}  minute {2} seconds {3}", lastRecieveTime.Day, lastRecieveTime.Hour, lastRecieveTime.Minute, lastRecieveTime.Second));
        // Example: last draw yesterday at 23:00; now 05:59 gives false and now 06:00 gives true.
        return (time.Hour >= 6) && (lastRecieveTime.Date != time.Date || (lastRecieveTime.Date == time.Date && lastRecieveTime.Hour < 6));
    }
    #endregion

    #region 免费金币
    /// <summary>
    /// 上次领取金币距离此时已1小时
    /// </summary>
    /// <returns></returns>
    [SerializeField] private static int freeTimeSeconds = 3600;

    public static bool GetLastRecieveGameOver1Hours()
    {
        bool isLargeTime = false;
        // The gap must strictly exceed freeTimeSeconds. Example: claim at 1000, now 4600 gives
        // 3600, false; now 4601 gives true.
        if (ConvertDateTimeInt(System.DateTime.Now) - ArchiveData.GetInstance().GetLastRecieveFreeCoinTimeDate() > freeTimeSeconds)
        {
            isLargeTime = true;
        }
        return isLargeTime;
    }

    /// <summary>
    ///  还有多久时间领取免费金币
    /// </summary>
    /// <returns></returns>
    public static string GetLastRecieveFreeCoinStringTime()
    {
        // unlockTime is in epoch seconds. The remaining time is clamped at 0. Example:
        // claim at 1000, now 2800, gives 1800, shown as "00:30:00".
        int unlockTime = freeTimeSeconds + ArchiveData.GetInstance().GetLastRecieveFreeCoinTimeDate();      
        int seconds = freeTimeSeconds;
        if (unlockTime < ConvertDateTimeInt(System.DateTime.Now))
        {
            seconds = 0;            //当前时间>领取时间+冷却时间
        }
        else
        {
            seconds = unlockTime - ConvertDateTimeInt(System.DateTime.Now);      //当前时间<领取时间+冷却时间
        }
        return SecondToHour(seconds);
    }
    #endregion

    #region 播放器
    public static string SecondToMinute(int time)
    {
        string str = string.Empty;
        int minutes = 0;
        int seconds = time;
        seconds = Convert.ToInt32(time);
        // Minutes are not capped or split into hours. Example: 3725 becomes "62:05".
        if (seconds >= 60)
        {
            minutes = seconds / 60;
            seconds = seconds % 60;
        }
        return ((minutes < 10) ? "0" + minutes.ToString() : minutes.ToString()) + ":" +
        ((seconds < 10) ? "0" + seconds.ToString() : seconds.ToString());
    }

    public static string SecondToHour(int seconds)
    {
        // Only the hour component of the TimeSpan is shown, so whole days are dropped. Example:
        // 90000 seconds (25 hours) shows "01:00:00", and 3725 shows "01:02:05".
        TimeSpan time = new TimeSpan(0, 0, seconds);
        return (time.Hours < 10 ? "0" + time.Hours : time.Hours + "") + ":" +
          (time.Minutes < 10 ? "0" + time.Minutes : time.Minutes + "") + ":" +
          (time.Seconds < 10 ? "0" + time.Seconds : time.Seconds + "");
    }
    #endregion

    //16进制转Color
    public Color convertColor(string colorString)
    {
        // Expects hex digits RRGGBB without a "#" prefix, which HexNumber parsing rejects with a
        // FormatException. Example: "FF8000" gives r 1, g about 0.502, b 0. Alpha is always 1, and
        // only the low 24 bits are used.
        int colorInt = int.Parse(colorString, System.Globalization.NumberStyles.HexNumber);
        return new Color
        {
            a = 1f,
            r = Convert.ToByte((colorInt >> 16) & 255) / 255f,
            g = Convert.ToByte((colorInt >> 8) & 255) / 255f,
            b = Convert.ToByte((colorInt >> 0) & 255) / 255f,
        };
    }

    public static Sprite TextureToSprite(Texture texture)
    {
        // The pivot Vector2.zero puts the sprite's origin at its bottom-left corner, and the rect
        // covers the whole texture.
        return Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
    }

    public Texture2D CaptureScreenshot2(Rect rect)
    {
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the currently active render target into the texture, and Apply
        // uploads those pixels so the texture can be drawn.
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToPNG();
        // Each call overwrites the same Screenshot.png under persistentDataPath.
        string filename = Application.persistentDataPath + "/Screenshot.png";
        File.WriteAllBytes(filename, bytes);
        Debug.Log(String.Format("截屏了一张图片: {0}", filename));
        return screenShot;
    }

    //振动
    public void AppVibrateAction()
    {
        if (ArchiveData.GetInstance().GetIsAppCanVibrate())
        {
            
        }
    }
}
