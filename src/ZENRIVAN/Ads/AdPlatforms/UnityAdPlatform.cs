/*
 * Registers as a Unity Ads platform, but every method body is empty. IsInterestialLoaded is false,
 * and IsRewardedAdLoaded mirrors it. AdController therefore never selects this platform for
 * interstitials or rewarded ads, and banners are unsupported.
 */
using System;
using UnityEngine;

namespace ZENRIVAN.Ads.AdPlatforms
{
    [CreateAssetMenu(fileName = "Unity Ads Settings", menuName = "AdPlatforms/UnityAds")]
    public class UnityAdPlatform : AbstractAdPlatform
    {
        [SerializeField]
        private string gameIdAndroid;

        [SerializeField]
        private string gameIdIOS;

        [SerializeField]
        private bool testAds;

        public override string PlatformId => "unity";

        public override bool IsInterestialLoaded => false;

        public override bool BannersSupported => false;

        public override bool SupportsInterestials => false;

        /// <summary>
        /// Follows the interstitial flag, which is constant false, so rewarded ads from this
        /// platform never count as loaded.
        /// </summary>
        public override bool IsRewardedAdLoaded => IsInterestialLoaded;

        public override bool SupportsRewardedAds => true;

        public override void Initalize()
        {
        }

        public override void PreloadInterestial()
        {
        }

        public override void ShowInterestial()
        {
        }

        public override void ShowBanner()
        {
        }

        public override void DestroyBanner()
        {
        }

        public override void ShowRewardedAd(Action<bool> onComplete)
        {
        }

        public override void PreloadRewardedVideo()
        {
            // Delegates to PreloadInterestial, which is empty.
            PreloadInterestial();
        }
    }
}
