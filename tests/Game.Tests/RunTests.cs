// Jobs J24, J26: the end of a day on the map — recalled and won, or the whole team dead and the run lost.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class RunTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A fresh session in the Game scene, its run holding one survivor on the map, taken into the team when the day begins.</summary>
    static CharacterBehaviour EnterDay(int seed, bool withTruck = false)
    {
        World.Fresh();
        RunStateFactory.InjectInstance(Host.Scenes.Set(new RunState(seed), "characters", new Character[0]));
        World.Load(Host.Scenes.Game);
        if (withTruck) Host.Scenes.AddTruck();
        var survivor = new GameObject("Survivor", typeof(AIPathDDFast));
        var behaviour = survivor.AddComponent<CharacterBehaviour>();
        survivor.AddComponent<FleeToBaseHandler>();
        behaviour.AssignCharacter(new Character(new CharacterStats(10, 1, 1, 1, 1), null));

        var game = Game();
        var map = Object.FindObjectOfType<MapGenerationCoordinator>();
        bool ready = false;
        map.MapResized += b => ready = true;
        game.StartSpecificMission(game.GetAvailableMissions()[0]);
        for (int i = 0; i < 600 && !ready; i++) EngineLoop.Step(1f / 60f);
        Assert.True(game.WaveInfo.IsWaveRunning);
        return behaviour;
    }

    [Fact]
    public void J24_RecallAndWinTheDay()
    {
        var survivor = EnterDay(6, withTruck: true);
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
        var survivor = EnterDay(4);
        var game = Game();
        Assert.Same(survivor, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Single());
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        save.Save("runState", "a run in progress");
        bool? finished = null;
        game.GameFinished += won => finished = won;

        survivor.DealDamage(new Damage { damage = 4, damageType = DamageType.Starvation });
        EngineLoop.Run(1f);
        Assert.Null(finished);

        survivor.DealDamage(new Damage { damage = 6, damageType = DamageType.Starvation });
        EngineLoop.Run(1f);
        Assert.False(finished);
        Assert.False(game.WaveInfo.IsWaveRunning);
        Assert.Null(game.MissionManager.SelectedMission);
        Assert.False(save.KeyExists("runState"));
    }
}
