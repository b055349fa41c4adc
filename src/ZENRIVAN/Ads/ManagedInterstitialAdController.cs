/*
 * Gates interstitial ads by games played. Two persisted counters, total played games and games
 * since the last interstitial, set a threshold that shrinks as the player plays more. Call
 * ShowInterestial once per finished game. It either shows an ad through AdController and resets
 * the gap counter, or increments it. In both cases it advances the total.
 */
using ZENRIVAN.SaveX;
using UnityEngine;

namespace ZENRIVAN.Ads
{
    public class ManagedInterstitialAdController : MonoBehaviour
    {
        [SerializeField]
        private int defaultGamesBetweenInterAds = 10;

        [SerializeField]
        private int minGamesBetweenInterAds = 2;

        [SerializeField]
        private int startUpsUntilMinGamesBetweenInterAds = 20;

        private void Start()
        {
            PreloadInterestial();
        }

        private static int NumPlayedGames => SaveFactory.SaveFile.GetInt("played_games", 0);

        private static int NumGamesSinceLastFullscreenAd =>
            SaveFactory.SaveFile.GetInt("games_since_last_int_ad", 0);

        private bool ShouldShowInterestialAd
        {
            get
            {
                // With defaults 10, 2 and 20: at 0 games the factor is 1 and the threshold is
                // max(2, 12) = 12. At 10 games it is max(2, 6) = 6. From 19 games on, the floor of
                // 2 applies. Past 20 games the factor turns negative, so 2 holds.
                var startFactor = 1f - (NumPlayedGames / (float) startUpsUntilMinGamesBetweenInterAds);
                return NumGamesSinceLastFullscreenAd >= Mathf.Max(
                    minGamesBetweenInterAds,
                    (minGamesBetweenInterAds + defaultGamesBetweenInterAds) * startFactor);
            }
        }

        public void ShowInterestial()
        {
            if (ShouldShowInterestialAd && AdController.Instance.IsInterestialLoaded)
            {
                AdController.Instance.ShowInterestial();
                SaveFactory.SaveFile.SetInt("games_since_last_int_ad", 0);
            }
            else
            {
                // When the ad is not due or none is loaded, the gap keeps growing, so the next
                // call shows an ad as soon as one is loaded.
                SaveFactory.SaveFile.SetInt("games_since_last_int_ad", NumGamesSinceLastFullscreenAd + 1);
            }
            SaveFactory.SaveFile.SetInt("played_games", NumPlayedGames + 1);
        }

        public void PreloadInterestial()
        {
            AdController.Instance.PreloadInterestial();
        }
    }
}
