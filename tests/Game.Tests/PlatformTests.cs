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
}
