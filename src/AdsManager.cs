/*
 * Chooses between Unity Ads and Chartboost for rewarded and interstitial ads, and reports every
 * outcome through one event. Start initializes Unity Ads, then after a short delay configures
 * Chartboost and asks it to cache both ad kinds. Show asks GetIsShowUnityAds first and falls back
 * to Chartboost only when Unity is ruled out. If neither network can show, it fires the event at
 * once with false. Results from the Unity show callbacks and from Chartboost's rewarded-completion
 * handler all go out as "On_Event_Ads_WasBeClose", carrying a finished flag and the ad kind.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;
using ChartboostSDK;

public class AdsManager : MonoBehaviour
{


    /// <summary>
    /// Set in Awake, so it refers to whichever AdsManager awoke last.
    /// </summary>
    public static AdsManager instance = null;

    System.Action<AdsState> CallBack;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {


        InitAds();

    }

    #region Unityads
    string appAdsID_Unity_Android = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    string appAdsID_Unity_IOS = "YOUR_UNITY_ADS_IOS_GAME_ID";
    string appId_Admob = "YOUR_ADMOB_APP_ID";


    string rewardVideoId_Admob = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
    string interstitialId_Admob = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

    public bool IsUnityAdsInitalizeReady
    {
        get
        {

            return Advertisement.isInitialized;

        }
    }

    /// <summary>
    /// Readiness of the "rewardedVideo" placement. GetIsShowUnityAds checks it for RewardVideo, and
    /// ShowUnityRewardAds plays that same placement name.
    /// </summary>
    public bool IsUnityAdsRewardVideoReady
    {
        get
        {
            return Advertisement.IsReady("rewardedVideo");
        }
    }
    /// <summary>
    /// Readiness of the "video" placement that ShowUnityInterstitialAds plays. The interstitial
    /// choice itself only checks initialization, so Show reads this only for its log.
    /// </summary>
    public bool IsUnityAdsVideoReady
    {
        get
        {
            return Advertisement.IsReady("video");
        }
    }

    void InitAds()
    {
        // Uses the iOS game ID on iPhone players and the Android ID on every other platform,
        // including the editor.
        Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? appAdsID_Unity_IOS : appAdsID_Unity_Android);

        // Chartboost setup is scheduled through GameUtility.DelayTime with 0.5, after Unity Ads
        // initialization has been started.
        GameUtility.GetInstance().DelayTime(0.5f, () => {
            SetChartboostInfo();
        });
    }

    #endregion


    /// <summary>
    /// 激励视频与插页广告
    /// </summary>
    /// <param name="adsEnum"></param>
    public void Show(AdsEnum adsEnum)
    {

        // Both flags are computed up front. The Chartboost check returns false whenever Unity
        // qualifies, so at most one network is chosen. Reading Chartboost readiness can itself
        // request a cache, so a miss now may succeed on a later call.
        bool isHasUnity = GetIsShowUnityAds(adsEnum);
        bool isHasChartboost = GetIsShowChartboostAds(adsEnum);

        if (isHasUnity)
        {
            switch (adsEnum)
            {
                case AdsEnum.RewardVideo:
                    ShowUnityRewardAds();
                    break;
                case AdsEnum.Interstitial:
                    ShowUnityInterstitialAds();
                    break;
                default:
                    break;
            }
            Debug.Log("unityAds " + adsEnum);
        }
        else if (isHasChartboost)
        {
            switch (adsEnum)
            {
                case AdsEnum.RewardVideo:
                    ShowChartboostReardVideo();
                    break;
                case AdsEnum.Interstitial:
                    ShowChartboostInterstitialVideo();
                    break;
                default:
                    break;
            }
            Debug.Log("chartboostAds");
        }
        else
        {
            // Nothing can show, so each network's state is logged and the ad is reported as not
            // finished, which still gives listeners of the close event a result.
            Debug.Log("UnityAds isinit  " + IsUnityAdsInitalizeReady + "  ishasreward   " + IsUnityAdsRewardVideoReady
            +" video    " + IsUnityAdsVideoReady );
            
            Debug.Log("chartboostAds isinit  " + Chartboost.isInitialized() + "  ishasreward    " + IsChartboostRewardAdsIsReady
               + " video  " + IsChartboostInterstitialReady);
            // 发送回调
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool, AdsEnum>("On_Event_Ads_WasBeClose", false, adsEnum);
        }
    }

    /// <summary>
    /// 是否展示unity广告
    /// </summary>
    /// <param name="ads"></param>
    /// <returns></returns>
    bool GetIsShowUnityAds(AdsEnum ads)
    {
        // Players whose PlayFab country code is "CN" never get Unity Ads, so their requests go to
        // Chartboost or fail.
        if (GamePlayData.Instance.GetSelfPlayFabInfo().countryCode == "CN")
        {
            return false;
        }


        bool isShowUnityAds = false;
        switch (ads)
        {
            case AdsEnum.RewardVideo:
                // These GamePlayData flags force Chartboost for the matching ad kind.
                if (GamePlayData.Instance.IsJustShowChartboostRewardVideo)
                {
                    isShowUnityAds = false;
                }
                else
                {
                    isShowUnityAds = IsUnityAdsRewardVideoReady;
                }
                break;
            case AdsEnum.Interstitial:
                if (GamePlayData.Instance.IsJustShowChartboostInternal)
                {
                    isShowUnityAds = false;
                }
                else
                {
                    // An interstitial only requires Unity Ads to be initialized. Readiness of the
                    // "video" placement is not checked here.
                    isShowUnityAds = IsUnityAdsInitalizeReady;
                }
                break;
        }
        
        return isShowUnityAds;
    }

    bool GetIsShowChartboostAds(AdsEnum ads)
    {
        bool isShowChartAds = false;
        switch (ads)
        {
            case AdsEnum.RewardVideo:
                // Re-evaluates the Unity rule instead of taking Show's result, so this method
                // gives the same answer when called on its own.
                isShowChartAds = GetIsShowUnityAds(ads) ? false : IsChartboostRewardAdsIsReady;
                break;
            case AdsEnum.Interstitial:
                isShowChartAds = GetIsShowUnityAds(ads) ? false : IsChartboostInterstitialReady;
                break;
        }
        return isShowChartAds;
    }

    #region Show

    void ShowUnityRewardAds()
    {
        Debug.Log("ShowUnityRewardAds");

        var options = new ShowOptions();
        // Only ShowResult.Finished counts as completed. Skipped and Failed both report false.
        options.resultCallback = (ShowResult result) =>
        {
            bool isFinished = false;
            if (result ==  ShowResult.Finished)
            {
                isFinished = true;
            }
            else
            {
                isFinished = false;
            }

            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool,AdsEnum>("On_Event_Ads_WasBeClose", isFinished, AdsEnum.RewardVideo);
        };

        Advertisement.Show("rewardedVideo", options);

    }

    void ShowUnityInterstitialAds()
    {
        Debug.Log("ShowUnityInterstitialAds");
        var options = new ShowOptions();
        options.resultCallback = (ShowResult result) =>
        {
            bool isFinished = false;
            if (result == ShowResult.Finished)
            {
                isFinished = true;
            }
            else
            {
                isFinished = false;
            }
            EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool,AdsEnum>("On_Event_Ads_WasBeClose", isFinished, AdsEnum.Interstitial);
        };

        Advertisement.Show("video",options);
    }
    #endregion

    #region ChartboostSDK




    void SetChartboostInfo()
    {
        // Auto-caching lets Chartboost refill its ads after each show. The delayed block below
        // issues the first cache requests only if the SDK reports that it is initialized.
        // Otherwise nothing is cached here, and the readiness getters request a cache on their
        // next read.
        Chartboost.setAutoCacheAds(true);
        Chartboost.setPIDataUseConsent(CBPIDataUseConsent.YesBehavioral);
        // Subscribed with +=, so each call to this method adds one more handler. InitAds calls it
        // once, from Start.
        Chartboost.didCompleteRewardedVideo += ChartboostRewardComplete;

        GameUtility.GetInstance().DelayTime(1f, () => {
            if (Chartboost.isInitialized())
            {
                Chartboost.cacheRewardedVideo(CBLocation.Default);
                Chartboost.cacheInterstitial(CBLocation.Default);
            }
        });
        

    }

    void ChartboostRewardComplete(CBLocation location, int rewardNum)
    {

        Debug.Log("ChartboostRewardComplete");

        // Chartboost completion always reports a finished rewarded video.
        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool,AdsEnum>("On_Event_Ads_WasBeClose", true, AdsEnum.RewardVideo);
    }

    void ChartboostRewardClose(CBLocation location)
    {
        Debug.Log("ChartboostRewardClose");

        EventDispatcher.GetInstance().GetEventManagerInstance.TriggerEvent<bool,AdsEnum>("On_Event_Ads_WasBeClose", false, AdsEnum.RewardVideo);
    }

    bool IsChartboostRewardAdsIsReady
    {
        get
        {

            // Requests a cache when none is available, then checks again. The second check can
            // still be false on this call, because the cache may not have arrived yet.
            if (!Chartboost.hasRewardedVideo(CBLocation.Default))
            {
                Chartboost.cacheRewardedVideo(CBLocation.Default);
            }
            return Chartboost.hasRewardedVideo(CBLocation.Default);
        }
    }

    bool IsChartboostInterstitialReady
    {
        get
        {
            if (!Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.cacheInterstitial(CBLocation.Default);
            }
            return Chartboost.hasInterstitial(CBLocation.Default);
        }
    }


    void ShowChartboostReardVideo()
    {
        Chartboost.showRewardedVideo(CBLocation.Default);
    }

    void ShowChartboostInterstitialVideo()
    {
        Chartboost.showInterstitial(CBLocation.Default);
    }
    #endregion
}
