/*
 * Serves rewarded video through the Google Mobile Ads reward singleton. Banner, interstitial,
 * preload and initialize members do nothing here. SupportsInterestials is false, so AdController
 * never picks this platform for interstitials. It is a candidate for banners, but ShowBanner does
 * nothing. Ad unit IDs, size and position are serialized settings.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace ZENRIVAN.Ads.AdPlatforms
{
    [CreateAssetMenu(fileName = "AdMob Settings", menuName = "AdPlatforms/AdMob")]
    public class AdMobAdPlatform : AbstractAdPlatform
    {
        [SerializeField]
        private string androidAdUnitId;

        [SerializeField]
        private string androidInterestialUnitId;

        [SerializeField]
        private string androidRewardedAdUnitId;

        [SerializeField]
        private AdSize adSize = AdSize.SmartBanner;

        [SerializeField]
        private AdPosition bannerAdLocation = AdPosition.Bottom;

        private BannerView bannerView;

        private InterstitialAd interstitalAd;

        [SerializeField]
        private string iosAdUnitId;

        [SerializeField]
        private string iosInterestialUnitId;

        [SerializeField]
        private string iosRewardedAdUnitId;

        /// <summary>
        /// Only the handler added by the latest ShowRewardedAd call is remembered. The next call
        /// uses it to detach that handler, so earlier callbacks stop firing.
        /// </summary>
        private EventHandler<Reward> lastOnRewardCallback;

        [SerializeField]
        private string[] testDevices;

        public override string PlatformId => "admob";

        public override bool IsInterestialLoaded => false;

        public override bool BannersSupported => true;

        public override bool SupportsInterestials => false;

        /// <summary>
        /// Reads load state from the shared reward video singleton. PreloadRewardedVideo here
        /// requests nothing.
        /// </summary>
        public override bool IsRewardedAdLoaded => RewardBasedVideoAd.Instance.IsLoaded();

        public override bool SupportsRewardedAds => true;

        public override void Initalize()
        {
        }

        public override void PreloadInterestial()
        {
        }

        private AdRequest createRequest()
        {
            var request = new AdRequest.Builder().Build();
            request.TestDevices.AddRange(testDevices);
            return request;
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
            // The reward singleton is shared, so stacked handlers would fire every earlier
            // caller's callback on one reward.
            var rewardBasedVideo = RewardBasedVideoAd.Instance;
            if (lastOnRewardCallback != null)
            {
                rewardBasedVideo.OnAdRewarded -= lastOnRewardCallback;
            }

            // onComplete is only ever called with true, and only when the reward event fires. A
            // skipped or failed ad produces no callback from this class.
            EventHandler<Reward> handler = ((sender, reward) => { onComplete(true); });
            rewardBasedVideo.OnAdRewarded += handler;
            lastOnRewardCallback = handler;
            rewardBasedVideo.Show();
        }

        public override void PreloadRewardedVideo()
        {
        }
    }
}
