// Jobs J50–J55: settings and platform.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void J50_Settings()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        var shake = World.Find("Canvas/Settings/ScreenShake").GetComponent<Toggle>();
        Assert.True(shake.isOn);
        Assert.True(ScreenShakeSetting.enableScreenShake);

        shake.isOn = false;
        Assert.False(ScreenShakeSetting.enableScreenShake);

        World.Load(Host.Scenes.MainMenu);
        Assert.False(World.Find("Canvas/Settings/ScreenShake").GetComponent<Toggle>().isOn);
        Assert.True(World.Find("Canvas/Settings/TargetIndicators").GetComponent<Toggle>().isOn);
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
