using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace AudienceNetwork {
    /// <summary>
    /// AdView
    /// </summary>
    public delegate void FBAdViewBridgeCallback();

    /// <summary>
    /// AdView Erorrs
    /// </summary>
    /// <param name="error">Error.</param>
    public delegate void FBAdViewBridgeErrorCallback(string error);

    /// <summary>
    /// Interstitial
    /// </summary>
    public delegate void FBInterstitialAdBridgeCallback();

    /// <summary>
    /// Interstitial Erorrs
    /// </summary>
    /// <param name="error">Error.</param>
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    /// <summary>
    /// Native
    /// </summary>
    public delegate void FBNativeAdBridgeCallback();

    /// <summary>
    /// Native Erorrs
    /// </summary>
    /// <param name="error">Error.</param>
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    /// <summary>
    /// Rewardedt Video
    /// </summary>
    public delegate void FBRewardedVideoAdBridgeCallback();

    /// <summary>
    /// Rewarded Erorrs
    /// </summary>
    /// <param name="error">Error.</param>
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    /// <summary>
    /// Supported Ad positions for ad banner placement.
    /// </summary>
    public enum AdPosition {
        /// <summary>
        /// With CUSTOM, the position is given by the caller rather than pinned to the top or
        /// bottom.
        /// </summary>
        CUSTOM = 0,
        TOP = 1,
        BOTTOM = 2
    }

    /// <summary>
    /// Supported Ad sizes for ad banner size (dimensions).
    /// </summary>
    public enum AdSize {
        /// <summary>
        /// The number in each name is the banner height.
        /// </summary>
        BANNER_HEIGHT_50 = 0,
        BANNER_HEIGHT_90 = 1,
        RECTANGLE_HEIGHT_250 = 2,
    }

    // Enumerations with values that must match iOS / Android
    internal enum NativeAdType {
        NativeAd = 0,
        NativeBannerAd = 1,
    }

    /// <summary>
    /// AdView
    /// </summary>
    /// <param name="uniqueId">The unique name of the AdView.</param>
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

    /// <summary>
    /// AdView Erorrs
    /// </summary>
    /// <param name="uniqueId">The unique name of the AdView.</param>
    /// <param name="error">Error.</param>
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

    /// <summary>
    /// Interstitial
    /// </summary>
    /// <param name="uniqueId">The unique name of the Interstitial.</param>
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

    /// <summary>
    /// Interstitial Errors
    /// </summary>
    /// <param name="uniqueId">The unique name of the Interstitial.</param>
    /// <param name="error">Error.</param>
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

    /// <summary>
    /// NativeAd
    /// </summary>
    /// <param name="uniqueId">The unique name of the UnativeAd.</param>
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    /// <summary>
    /// NativeAd Error
    /// </summary>
    /// <param name="uniqueId">The unique name of the UnativeAd.</param>
    /// <param name="error">Error.</param>
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

    /// <summary>
    /// RewardedVideo
    /// </summary>
    /// <param name="uniqueId">The unique name of the RewardedVideo.</param>
    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

    /// <summary>
    /// RewardedVideo
    /// </summary>
    /// <param name="uniqueId">The unique name of the RewardedVideo.</param>
    /// <param name="error">Error.</param>
    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);

    // Interface definition
    internal interface IAdSettingsBridge {
        void addTestDevice(string deviceID);
        void setUrlPrefix(string urlPrefix);
        void setIsChildDirected(bool childDirected);
        /// <summary>
        /// Returns the token used when bidding for ads.
        /// </summary>
        String getBidderToken();
    };
}
