// Jobs J50, J55: the settings, kept and in play; the holiday specials in their date range.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    const string Main = "Canvas/Settings Menu/Panel/Main/";

    [Fact]
    public void J50_Settings()
    {
        World.Fresh();
        World.ReturningPlayer();
        World.Load(Host.Scenes.MainMenu);
        try
        {
            // The pad in use, the music down a step with it, then on to the effects (the music's volume is saved as it is left).
            World.Type("pad UIVertical 0", "press Canvas/Settings Button", "step 0.5", "pad UIHorizontal -1", "pad UIHorizontal 0", "pad UIVertical -1", "pad UIVertical 0");
            World.Type("press " + Main + "Sound", "choose " + Main + "Health Bars 0", "choose " + Main + "Language 1", "press " + Main + "Screen Shake",
                "press " + Main + "Target Indicators", "press " + Main + "Zoom Invert", "step 0.5", "quit");

            World.Reboot();
            World.Load(Host.Scenes.MainMenu);
            var shown = World.Type("press Canvas/Settings Button", "step 0.5", "show " + Main.TrimEnd('/'));
            foreach (var line in new[] { "Music [7 of", "Effects [8 of", "\"sound off\"", "Health Bars [choice 0", "Language [choice 1: DEUTSCH]",
                "Screen Shake [off]", "Target Indicators [off]", "Zoom Invert [on]" })
                Assert.Contains(line, shown);

            // In play: the music's volume, the sound paused, the zoom inverted on the Game camera, the survivors' bars compact.
            World.Type("pad UICancel", "step 0.5", "press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2");
            Assert.Equal(0.7f, VolumeManager.Instance.MusicVolume, 3);
            Assert.True(AudioListener.pause);
            Assert.Equal(750f, Object.FindObjectOfType<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DPanAndZoom>().MouseZoomSpeed);
            var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
            Assert.NotEmpty(team);
            Assert.All(team, s => Assert.Equal("Health Bar", World.Type("show " + World.PathOf(s.gameObject) + "/Health Bar").Trim()));

            // On the map the wheel turned away zooms in while the zoom is inverted; flipped back in the pause menu's settings, out.
            World.StartDay();
            var start = Zoom();
            World.Type("wheel 1");
            Assert.True(Zoom() < start);
            World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Settings", "step 0.5", "press " + Main + "Zoom Invert",
                "pad UICancel", "step 0.5", "press Canvas/Pause Menu/Panel/Resume", "step 0.5", "wheel 1");
            Assert.True(Zoom() > start);
        }
        finally
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
            AudioListener.pause = false;
        }
    }

    /// <summary>The main camera's zoom, as `show` prints it.</summary>
    static float Zoom()
    {
        var shown = World.Type("show Main Camera");
        return float.Parse(shown.Substring(shown.IndexOf("[zoom ") + 6).TrimEnd().TrimEnd(']'), System.Globalization.CultureInfo.InvariantCulture);
    }
}

public class HolidayTests
{
    [Fact]
    public void J55_HolidaySpecials()
    {
        World.Fresh();
        var today = System.DateTime.UtcNow;
        var halloween = Host.Scenes.Holidays[1];
        Host.Scenes.Set(halloween, "startMonth", today.Month);
        Host.Scenes.Set(halloween, "startDay", today.Day);
        Host.Scenes.Set(Host.Scenes.Holidays[0], "startMonth", today.AddMonths(6).Month);
        World.Load(Host.Scenes.MainMenu);

        Assert.True(World.Find("Halloween Decoration").activeSelf);
        Assert.False(World.Find("Christmas Decoration").activeSelf);
        Assert.Null(Object.FindObjectOfType<HolidaySpecialManager>());
        Assert.NotNull(World.Find("Holiday Specials"));
    }

    [Fact]
    public void J55_HolidayEventOnTheMap()
    {
        // Christmas covers today: its gift is shown, and stands near the team on the day's
        // map; the squad led to it loots it, and parts lie around it.
        World.Fresh();
        World.ReturningPlayer();
        var today = System.DateTime.UtcNow;
        Host.Scenes.Set(Host.Scenes.Holidays[0], "startMonth", today.Month);
        Host.Scenes.Set(Host.Scenes.Holidays[0], "startDay", today.Day);
        World.Load(Host.Scenes.MainMenu);
        World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2");
        var gift = World.Find("Christmas Special/Gift").GetComponent<ChristmasGift>();
        Assert.True(gift.gameObject.activeSelf);
        Assert.False(World.Find("Halloween Special/Gift").activeSelf);
        World.StartDay();
        World.Type("step 5");
        Assert.False(gift.WasLootet);
        World.HoldMouseOver(gift.transform.position, 15f, () => gift.WasLootet);
        Assert.True(gift.WasLootet);
        Assert.Equal(3, Object.FindObjectsOfType<ScrapItem>().Count(p => p.name == "Gift Parts(Clone)"));
    }

    [Fact]
    public void NoHolidayRemovesTheSpecials()
    {
        World.Fresh();
        var away = System.DateTime.UtcNow.AddMonths(6);
        foreach (var holiday in Host.Scenes.Holidays)
        {
            Host.Scenes.Set(holiday, "startMonth", away.Month);
            Host.Scenes.Set(holiday, "startDay", 1);
        }
        World.Load(Host.Scenes.MainMenu);

        Assert.Null(World.Find("Holiday Specials"));
        Assert.False(World.Find("Christmas Decoration").activeSelf);
    }
}
