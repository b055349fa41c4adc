/*
 * Holds compile-time string constants for ad unit and placement identifiers, split by platform and
 * ad format: banner, interstitial, video and rewarded video for Android and iOS.
 */
using UnityEngine;

public sealed class AdIDs : MonoBehaviour {
    
    public const string androidBanner = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    
    public const string androidInter = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    
    public const string iosBanner = "YOUR_IOS_BANNER_AD_UNIT_ID";
    
    public const string iosInter = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

    public const string iosVideo = "YOUR_IOS_VIDEO_PLACEMENT_ID";

    public const string iosRewardedVideo = "YOUR_IOS_REWARDED_VIDEO_PLACEMENT_ID";

    public const string unityAndroidVideo = "YOUR_ANDROID_VIDEO_PLACEMENT_ID";
    
    public const string unityAndroidRewardedVideo = "YOUR_ANDROID_REWARDED_VIDEO_PLACEMENT_ID";

    /// <summary>
    /// These last four constants pair an app ID with an app signature for each store, iOS and
    /// Google Play.
    /// </summary>
    public const string chartboostIosAppId = "YOUR_CHARTBOOST_IOS_APP_ID";
    public const string chartboostSigIos = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";

    public const string chartboostGplayId = "YOUR_CHARTBOOST_GOOGLE_PLAY_APP_ID";
    public const string chartboostSigGPlay = "YOUR_CHARTBOOST_GOOGLE_PLAY_APP_SIGNATURE";
    
}
