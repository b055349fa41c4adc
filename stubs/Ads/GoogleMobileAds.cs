// Stand-in for Google Mobile Ads (namespace GoogleMobileAds.Api, the API before v7): the network never has an ad.
// Every LoadAd raises OnAdFailedToLoad with a "No fill" message, IsLoaded stays false, and Show shows nothing,
// so OnAdRewarded never fires.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest()
        {
        }

        public List<string> TestDevices { get; } = new List<string>();

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        /// <summary>Full screen width; its Width and Height are 0, as in the SDK.</summary>
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition { Top = 0, Bottom = 1, TopLeft = 2, TopRight = 3, BottomLeft = 4, BottomRight = 5, Center = 6 }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>What every request gets: the network had no ad to fill it.</summary>
    static class NoFill
    {
        internal static void Report(object sender, EventHandler<AdFailedToLoadEventArgs> failed) =>
            failed?.Invoke(sender, new AdFailedToLoadEventArgs { Message = "No fill" });
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            AdSize = adSize;
            Position = position;
        }

        public string AdUnitId { get; }
        public AdSize AdSize { get; }
        public AdPosition Position { get; }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request) => NoFill.Report(this, OnAdFailedToLoad);
        public void Show() { }
        public void Destroy() { }
    }

    public class InterstitialAd
    {
        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
        }

        public string AdUnitId { get; }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request) => NoFill.Report(this, OnAdFailedToLoad);
        public bool IsLoaded() => false;
        public void Show() { }
        public void Destroy() { }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        RewardBasedVideoAd()
        {
        }

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => NoFill.Report(this, OnAdFailedToLoad);
        public bool IsLoaded() => false;
        public void Show() { }
    }
}
