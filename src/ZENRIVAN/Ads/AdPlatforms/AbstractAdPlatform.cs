/*
 * Base type for one ad network's settings asset. AdController holds these assets, calls Initalize
 * once, and reads the Supports/IsLoaded flags to decide which platform may serve an ad.
 */
using System;
using UnityEngine;

namespace ZENRIVAN.Ads.AdPlatforms
{
	/// <summary>
	///     See <see cref="IAdPlatform" />.
	/// </summary>
	public abstract class AbstractAdPlatform : ScriptableObject, IAdPlatform, IAdMethods
	{
		/// <summary>
		/// Selection weight used by AdController. Each unit adds one more copy of this platform to
		/// its weighted list.
		/// </summary>
		[SerializeField]
		private int priority;
		public int Priority
		{
			get { return priority; }
			set { priority = value; }
		}
		public abstract string PlatformId { get; }

		public abstract bool IsInterestialLoaded { get; }

		public abstract bool BannersSupported { get; }

		public abstract void Initalize();

		public abstract bool SupportsInterestials { get; }

		public abstract void PreloadInterestial();

		public abstract void ShowInterestial();

		public abstract void ShowBanner();

		public abstract void DestroyBanner();
		
		public abstract void ShowRewardedAd(Action<bool> onShowedAd);

		public abstract bool IsRewardedAdLoaded { get; }

		public abstract void PreloadRewardedVideo();

		public abstract bool SupportsRewardedAds { get; }
	}
}
