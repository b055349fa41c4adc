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
