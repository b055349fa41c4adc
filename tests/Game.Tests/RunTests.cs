// Jobs J24, J26: the end of a day on the map — recalled and won, or the whole team dead and the run lost.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class RunTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    [Fact]
    public void J24_RecallAndWinTheDay()
    {
        var survivor = World.EnterDay(6, withTruck: true);
        var game = Game();
        var recall = Object.FindObjectOfType<BackToTruckManager>();
        int won = -1;
        game.WaveWon += wave => won = wave;
        var button = Resources.FindObjectsOfTypeAll<UnityEngine.UI.Button>().Single(b => b.name == "BackToTruckButton");
        EngineLoop.Run(30f);
        button.Press();
        EngineLoop.Run(6f);
        Assert.Equal(-1, won);
        Assert.True(recall.CooldownRemaining < 30f);

        EngineLoop.Run(30f);
        button.Press();
        EngineLoop.Run(2f);
        Assert.Equal(-1, won);
        EngineLoop.Run(3f);
        Assert.Equal(1, won);
        Assert.False(game.WaveInfo.IsWaveRunning);
        Assert.False(survivor.IsVisible);
        Assert.Equal(recall.InitialCooldown, recall.CooldownRemaining);
    }

    [Fact]
    public void J26_LoseTheRun()
    {
        var survivor = World.EnterDay(4);
        var game = Game();
        Assert.Same(survivor, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Single());
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        save.Save("runState", "a run in progress");
        bool? finished = null;
        game.GameFinished += won => finished = won;

        survivor.DealDamage(new Damage { damage = 4, damageType = DamageType.Starvation });
        EngineLoop.Run(1f);
        Assert.Null(finished);

        survivor.DealDamage(new Damage { damage = survivor.Character.Stats.CurrentHealth, damageType = DamageType.Starvation });
        EngineLoop.Run(1f);
        Assert.False(finished);
        Assert.False(game.WaveInfo.IsWaveRunning);
        Assert.Null(game.MissionManager.SelectedMission);
        Assert.False(save.KeyExists("runState"));
    }
}
