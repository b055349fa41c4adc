/*
 * Serves interstitials and rewarded videos through the Chartboost SDK's static API, always at the
 * default location. Initalize creates the SDK. The Preload methods cache ads, and the IsLoaded
 * flags ask the SDK whether one is cached. For rewarded videos it subscribes fresh SDK event
 * handlers on each show and removes the previous set first.
 */
using System;
using ChartboostSDK;
using UnityEngine;

namespace ZENRIVAN.Ads.AdPlatforms
{
    [CreateAssetMenu(fileName = "Chartboost Settings", menuName = "AdPlatforms/Chartboost")]
    public class ChartboostPlatform : AbstractAdPlatform
    {
        /// <summary>
        /// These four fields are always assigned together in ShowRewardedAd, so they are either all
        /// null or all set.
        /// </summary>
        private Action<CBLocation> lastClickRewardCallback;
        private Action<CBLocation> lastCloseRewardCallback;
        private Action<CBLocation, int> lastCompleteRewardCallback;
        private Action<CBLocation> lastDismissRewardCallback;
        public override string PlatformId => "chartboost";

        public override bool IsInterestialLoaded => Chartboost.hasInterstitial(location);

        public override bool BannersSupported => false;

        public override bool SupportsInterestials => true;

        public override bool IsRewardedAdLoaded => Chartboost.hasRewardedVideo(location);

        private CBLocation location => CBLocation.Default;

        public override bool SupportsRewardedAds => true;

        public override void Initalize()
        {
            Chartboost.Create();
        }

        public override void PreloadInterestial()
        {
            Chartboost.cacheInterstitial(location);
        }

        public override void ShowInterestial()
        {
            Chartboost.showInterstitial(location);
        }

        public override void ShowBanner()
        {
        }

        public override void DestroyBanner()
        {
        }

        public override void ShowRewardedAd(Action<bool> onShowedAd)
        {
            // Checking one field is enough because all four are set together. Without this
            // removal, static SDK events would keep old closures and call earlier callbacks.
            if (lastCompleteRewardCallback != null)
            {
                Chartboost.didCompleteRewardedVideo -= lastCompleteRewardCallback;
                Chartboost.didClickRewardedVideo -= lastClickRewardCallback;
                Chartboost.didDismissRewardedVideo -= lastDismissRewardCallback;
                Chartboost.didCloseRewardedVideo -= lastCloseRewardCallback;
            }

            // This flag is shared by the closures below, so onShowedAd fires once per show. For
            // example, complete then close yields true only. Dismiss or close arriving first
            // yields false.
            bool resultSent = false;
            Action<CBLocation, int> completeCallback = (l, r) => { if (!resultSent) { resultSent = true; onShowedAd(true); } };
            Chartboost.didCompleteRewardedVideo += completeCallback;
            lastCompleteRewardCallback = completeCallback;

            // A no-op handler, still tracked so it is unsubscribed with the rest.
            Action<CBLocation> clickCallback = l => { };
            Chartboost.didClickRewardedVideo += clickCallback;
            lastClickRewardCallback = clickCallback;

            Action<CBLocation> dismissCallback = l => { if (!resultSent) { resultSent = true; onShowedAd(false); } };
            Chartboost.didDismissRewardedVideo += dismissCallback;
            lastDismissRewardCallback = dismissCallback;

            Action<CBLocation> closeCallback = l => { if (!resultSent) { resultSent = true; onShowedAd(false); } };
            Chartboost.didCloseRewardedVideo += closeCallback;
            lastCloseRewardCallback = closeCallback;

            Chartboost.showRewardedVideo(location);
        }

        public override void PreloadRewardedVideo()
        {
            Chartboost.cacheRewardedVideo(location);
        }
    }
}
