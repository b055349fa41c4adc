/*
 * Routes ad requests to a set of configured ad platforms and picks one at random. The pick is
 * weighted by each platform's Priority. Start initializes every platform once and builds
 * WeightedPlatforms. The Show methods then shuffle that list and use the first entry that can
 * serve the request. Preload and DestroyBanner go to every platform in adPlatforms, whatever its
 * weight.
 */
using System;
using System.Linq;
using ZENRIVAN.Ads.AdPlatforms;
using UnityEngine;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace ZENRIVAN.Ads
{
	/// <summary>
	///     The AdController is responsible to serve interestial, banner and rewarded ads. The preferred ad network depends
	///     on an integer value representing the share of ads served by a network.
	/// </summary>
	public class AdController : MonoBehaviour, IAdMethods
	{
		private static AdController _instance;

		[SerializeField]
		[FormerlySerializedAs("orderedAdPlatforms")]
		private AbstractAdPlatform[] adPlatforms;

		/// <summary>
		/// Looks up the scene object on first access and caches it. This lets other components call
		/// it before this object's Start has run.
		/// </summary>
		public static AdController Instance => _instance ?? (_instance = FindObjectOfType<AdController>());

		/// <summary>
		/// Holds each platform repeated Priority times. Priorities 3 and 1 give four entries, three
		/// of them the first platform. It is null until UpdateWeightedPlatforms runs, so the
		/// members that read it need Start to have run first.
		/// </summary>
		private AbstractAdPlatform[] WeightedPlatforms { get; set; }

		public AbstractAdPlatform[] AvailablePlatforms => adPlatforms;

		public bool IsInterestialLoaded => WeightedPlatforms.Any(p => p.SupportsInterestials && p.IsInterestialLoaded);

		public bool IsRewardedAdLoaded => WeightedPlatforms.Any(p => p.SupportsRewardedAds && p.IsRewardedAdLoaded);

		public void PreloadInterestial()
		{
			foreach (var adPlatform in adPlatforms)
			{
				adPlatform.PreloadInterestial();
			}
		}

		public void ShowInterestial()
		{
			// Random keys shuffle the weighted list, so an eligible platform is picked with a
			// chance that roughly matches its Priority. Ties on the 0–999 key keep list order. If
			// no platform is eligible, nothing is shown.
			var randomPlatform = WeightedPlatforms.OrderBy(p => Random.Range(0, 1000))
				.FirstOrDefault(p => p.SupportsInterestials && p.IsInterestialLoaded);

			if (randomPlatform)
			{
				randomPlatform.ShowInterestial();
			}
		}

		public void ShowBanner()
		{
			var randomPlatform = WeightedPlatforms.OrderBy(p => Random.Range(0, 1000)).FirstOrDefault(p => p.BannersSupported);

			if (randomPlatform)
			{
				randomPlatform.ShowBanner();
			}
		}

		public void DestroyBanner()
		{
			foreach (var adPlatform in adPlatforms)
			{
				adPlatform.DestroyBanner();
			}
		}

		public void ShowRewardedAd(Action<bool> onShowedAd)
		{
			var randomPlatform = WeightedPlatforms.OrderBy(p => Random.Range(0, 1000))
				.FirstOrDefault(p => p.SupportsRewardedAds && p.IsRewardedAdLoaded);

			// When no platform has a rewarded ad loaded, onShowedAd is never invoked.
			if (!randomPlatform)
			{
				return;
			}

			randomPlatform.ShowRewardedAd(onShowedAd);
		}


		public void PreloadRewardedVideo()
		{
			foreach (var adPlatform in adPlatforms)
			{
				adPlatform.PreloadRewardedVideo();
			}
		}

		private void Start()
		{
			// A second controller destroys itself, so only the first found instance stays alive
			// across scene loads.
			if (Instance != null && Instance != this)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(Instance.gameObject);

			foreach (var platform in adPlatforms)
			{
				platform.Initalize();
			}

			UpdateWeightedPlatforms();
		}

		public void UpdateWeightedPlatforms() {
			// A Priority of 0 adds no entries, so that platform is never chosen for showing.
			// Enumerable.Repeat throws on a negative count.
			WeightedPlatforms = adPlatforms.SelectMany(o => Enumerable.Repeat(o, o.Priority)).ToArray();
			foreach (var weightedPlatform in WeightedPlatforms)
			{
				Debug.Log(weightedPlatform);
			}
		}

		public void DeactivateAds()
		{
			DestroyBanner();
			// With an empty list, Preload and Destroy do nothing and every Show finds no platform.
			adPlatforms = new AbstractAdPlatform[0];
			UpdateWeightedPlatforms();
		}
	}
}
