using System;

namespace ZENRIVAN.Ads
{
	/// <summary>
	///     Serving interestial, banner and rewarded ads; offered by the <see cref="AdController" /> and by each ad
	///     platform it picks from.
	/// </summary>
	public interface IAdMethods
	{
		bool IsInterestialLoaded { get; }

		bool IsRewardedAdLoaded { get; }

		void PreloadInterestial();

		void ShowInterestial();

		void ShowBanner();

		void DestroyBanner();

		/// <summary>
		///     Shows a rewarded ad; onShowedAd gets whether the ad was watched.
		/// </summary>
		void ShowRewardedAd(Action<bool> onShowedAd);

		void PreloadRewardedVideo();
	}
}
