// Stand-in for Unity Ads 3.x (UnityEngine.Advertisements) and the Chartboost SDK (ChartboostSDK); ad networks, not
// available here: an ad is always ready (Unity Ads once Initialize has taken effect, on the next frame; Chartboost
// from the start, set up by its own settings), and an ad shown plays to its end: on a later frame Unity Ads reports
// ShowResult.Finished and a Chartboost rewarded video calls didCompleteRewardedVideo.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }

    public static class Advertisement
    {
        static bool initializing;
        public static bool isInitialized { get; private set; }
        static Advertisement() => Engine.Booted += () => initializing = isInitialized = false;

        public static void Initialize(string gameId)
        {
            if (initializing) return;
            initializing = true;
            Engine.Later(() => isInitialized = true);
        }

        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Engine.Later(() => showOptions?.resultCallback?.Invoke(result));
        }
    }
}

namespace ChartboostSDK
{
    using UnityEngine.Advertisements;

    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");
        readonly string name;
        CBLocation(string name) => this.name = name;
        public override string ToString() => name;
    }

    public enum CBPIDataUseConsent { YesBehavioral = 1 }

    public static class Chartboost
    {
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        static Chartboost() => Engine.Booted += () => didCompleteRewardedVideo = null;

        public static bool isInitialized() => true;
        public static void setAutoCacheAds(bool autoCacheAds) { }
        public static void setPIDataUseConsent(CBPIDataUseConsent consent) { }
        // Ads are always cached here, so caching has nothing to do.
        public static void cacheInterstitial(CBLocation location) { }
        public static void cacheRewardedVideo(CBLocation location) { }
        public static bool hasInterstitial(CBLocation location) => true;
        public static bool hasRewardedVideo(CBLocation location) => true;
        // The interstitial plays; nothing the game listens to reports it.
        public static void showInterstitial(CBLocation location) { }
        public static void showRewardedVideo(CBLocation location) => Engine.Later(() => didCompleteRewardedVideo?.Invoke(location, 1));
    }
}
