// Jobs J51–J53 and J05: rate-us prompt, ads and shop, Twitch, daily challenge.
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void J53_RateUsPrompt()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        PlayerPrefs.SetInt("TotalTimePlayed", 1800);
        PlayerPrefs.SetInt("ValidSessionsPlayed", 4);
        RateUsManager.HideRateUsWindows();
        Host.Scenes.AddPlatformPanels(World.Find("Canvas").transform);
        EngineLoop.Step(1f / 60f);
        var played = Object.FindObjectOfType<TimePlayedManager>();
        var popup = Object.FindObjectOfType<RatingPopupManager>();
        Assert.True(played.IsReadyToShowRateMePopup);

        popup.ShowRatingIfAvailable();
        Assert.True(RateUsManager.RateUsIsVisible());
        World.Find("Canvas/RateUs/Rate").GetComponent<Button>().Press();
        Assert.Equal(RateUsManager.RateUsURL, Application.lastOpenedURL);
        Assert.False(RateUsManager.RateUsIsVisible());

        popup.ShowRatingIfAvailable();
        World.Find("Canvas/RateUs/Feedback").GetComponent<Button>().Press();
        Assert.StartsWith("mailto:" + RateUsManager.Email, Application.lastOpenedURL);
        Assert.False(RateUsManager.RateUsIsVisible());

        World.Find("Canvas/RateUs/Later").GetComponent<Button>().Press();
        Assert.False(played.IsReadyToShowRateMePopup);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalTimePlayed"));

        World.Find("Canvas/RateUs/Never").GetComponent<Button>().Press();
        popup.ShowRatingIfAvailable();
        Assert.False(RateUsManager.RateUsIsVisible());
        Assert.Equal(1, PlayerPrefs.GetInt("hasShownThePopup"));
    }

    [Fact]
    public void J52_AdsAndShopUnpaid()
    {
        World.Fresh();
        typeof(ZENRIVAN.Ads.AdController).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        World.Load(Host.Scenes.MainMenu);
        Host.Scenes.AddPlatformPanels(World.Find("Canvas").transform);
        EngineLoop.Step(1f / 60f);

        var tv = Object.FindObjectOfType<TVWatcher>();
        int watched = 0;
        tv.TVWatchingComplete += () => watched++;
        Assert.False(tv.IsRewardedAdAvailable);
        World.Find("Canvas/Tv").GetComponent<Button>().Press();
        Assert.Equal(0, watched);
        Assert.False(tv.WatchedTvThisRound);

        ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt("games_since_last_int_ad", 50);
        Object.FindObjectOfType<ZENRIVAN.Ads.ManagedInterstitialAdController>().ShowInterestial();
        Assert.Equal(51, ZENRIVAN.SaveX.SaveFactory.SaveFile.GetInt("games_since_last_int_ad"));
        Assert.Equal(1, ZENRIVAN.SaveX.SaveFactory.SaveFile.GetInt("played_games"));

        var rewarder = Object.FindObjectOfType<InAppRewarder>();
        string failure = null;
        int purchased = 0;
        rewarder.PurchaseInAppFailed += reason => failure = reason;
        rewarder.PurchasedInApp += () => purchased++;
        World.Find("Canvas/Shop/" + Host.InAppStore.PartsTier1).GetComponent<Button>().Press();
        Assert.Equal("PurchasingUnavailable", failure);
        Assert.Equal(0, purchased);
        Assert.True(InAppRewarder.CheckIfFirstPurchase());
    }
}
