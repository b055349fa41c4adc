// Jobs J44, J46, J48: encyclopedia and skins, prestige, the day summary of a run.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests
{
    [Fact]
    public void J46_Prestige()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        var prestige = Host.Scenes.AddPrestige(World.Find("Canvas").transform, 100);
        EngineLoop.Step(0.05f);
        var parts = GameBalance.Instance.PartsBalance;
        parts.AddAmount(300 - parts.Amount);

        World.Find("Canvas/Prestige/Year Button").GetComponent<Button>().Press();
        Assert.Equal("100", World.Find("Canvas/Prestige/Panel/Cost").GetComponent<Text>().text);
        var upgrade = World.Find("Canvas/Prestige/Panel/Upgrade").GetComponent<Button>();
        upgrade.Press();
        Assert.Equal(1, prestige.CurrentPrestigeLevel);
        Assert.Equal(200, parts.Amount);
        Assert.Equal("244", World.Find("Canvas/Prestige/Panel/Cost").GetComponent<Text>().text);
        upgrade.Press(); // 200 parts do not pay for 244
        Assert.Equal(1, prestige.CurrentPrestigeLevel);
        Assert.Equal(200, parts.Amount);

        // The year's multipliers: found parts ×2.44, damage +15%.
        PrestigeGameAmountMultiplicatorFactory.Instance.AddAmount(new GameBalance.GameEconomyAmount { Parts = 10 });
        Assert.Equal(224, parts.Amount);
        Assert.Equal(12, PrestigeBasedDamageMultiplierFactory.Instance.IncreaseDamage(10));

        // The year is kept in the save (written when the program ends).
        EngineLoop.Reset();
        World.Restart();
        World.Load(Host.Scenes.MainMenu);
        prestige = Host.Scenes.AddPrestige(World.Find("Canvas").transform, 100);
        EngineLoop.Step(0.05f);
        Assert.Equal(1, prestige.CurrentPrestigeLevel);
    }
}
