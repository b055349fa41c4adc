// Jobs J25, J28, J29: the base between days — feeding the survivors, event days, night missions.
using System.Linq;
using UnityEngine;
using Xunit;

public class DaysTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A serialized field of the scene's data, as the inspector shows it.</summary>
    static T Field<T>(object target, string name) => (T)target.GetType()
        .GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);

    [Fact]
    public void J28_BaseEventDay()
    {
        var survivor = World.EnterDay(8, withTruck: true);
        var transition = Host.Scenes.AddBase();
        Host.Scenes.AddEventMissions(maxHpBuff: 2);
        var game = Game();
        var stats = survivor.Character.Stats;
        stats.SetCurrentHealth(3f);
        game.WinWave();

        // A map piece found on the day: the next day offers the events of the first tier instead of the map.
        var mission = game.GetAvailableMissions();
        Assert.IsNotType<RestMission>(mission[0]);
        Field<MapPieceManager>(game.MissionManager, "mapPieceManager").AddPiece();
        RunStateFactory.Instance.HasEventChoice = true;
        mission = game.GetAvailableMissions();
        var rest = Assert.IsType<RestMission>(Assert.Single(mission));

        int finished = 0;
        game.MissionFinished += () => finished++;
        game.StartSpecificMission(rest);
        EngineLoop.Run(1.5f);
        Assert.Equal(3f, stats.CurrentHealth);
        transition.ScreenFinishedHiding(); // the loading screen's animation event, once it covers the screen
        EngineLoop.Run(3f);
        Assert.Equal(1, finished);
        Assert.Equal(12, stats.MaxHealth);
        Assert.Equal(12f, stats.CurrentHealth);
        Assert.False(RunStateFactory.Instance.HasEventChoice);
        Assert.Equal(GUIState.Base, GameObjectSingleton<GUIStateManager>.Instance.CurrentState);
        Assert.False(game.WaveInfo.IsWaveRunning);
    }
}
