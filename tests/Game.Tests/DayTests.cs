// Jobs J10, J11, J13: a day on the map — the day's missions, the map of the mission, day turning to night.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class DayTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A fresh session in the Game scene, in a run of this seed whose team is not yet on the map.</summary>
    static void Enter(int seed)
    {
        World.Fresh();
        World.NewRun(seed);
        World.Load(Host.Scenes.Game);
    }

    /// <summary>Plays while the truck drives the team out and the map is generated under the loading screen, until the
    /// day's wave has started on the map.</summary>
    static void PlayUntilTheDayBegins()
    {
        for (int i = 0; i < 900 && !Game().WaveInfo.IsWaveRunning; i++) EngineLoop.Step(1f / 60f);
        Assert.True(Game().WaveInfo.IsWaveRunning);
    }

    /// <summary>Starts the first of the day's missions (once the scene has played its first frame) and plays until its
    /// map is done and the day has begun.</summary>
    static (MapMission mission, Bounds bounds, string[] tiles) PlayFirstMission()
    {
        var game = Game();
        var map = Object.FindObjectOfType<MapGenerationCoordinator>();
        Bounds? bounds = null;
        map.MapResized += b => bounds = b;
        EngineLoop.Step(1f / 60f);
        var mission = (MapMission)game.GetAvailableMissions()[0];
        game.StartSpecificMission(mission);
        PlayUntilTheDayBegins();
        Assert.NotNull(bounds);
        var tileMap = Object.FindObjectOfType<TileMapGenerator>();
        Assert.Equal(mission.MapSettings.sizeVector.x * mission.MapSettings.sizeVector.y, tileMap.PlayableTiles.Count);
        var tiles = tileMap.transform.Cast<Transform>().Select(t => t.name + t.localPosition).ToArray();
        return (mission, bounds.Value, tiles);
    }

    [Fact]
    public void J11_GenerateMap()
    {
        Enter(7);
        var (mission, bounds, tiles) = PlayFirstMission();
        Assert.True(tiles.Length > 0);
        Assert.NotNull(Object.FindObjectOfType<MapGenerationCoordinator>().SurvivorSpawnPoint);

        Enter(7);
        var (again, bounds2, tiles2) = PlayFirstMission();
        Assert.Equal(mission.MapSettings.seed, again.MapSettings.seed);
        Assert.Equal(tiles, tiles2);
        Assert.Equal(bounds, bounds2);
    }

    [Fact]
    public void J13_DayTurnsToNight()
    {
        Enter(3);
        // A survivor at the base: the survivor manager takes it into the team when the day begins, and the truck drives
        // it to the map.
        var survivor = new GameObject("Survivor", typeof(AIPathDDFast));
        survivor.AddComponent<CharacterBehaviour>().AssignCharacter(new Character(new CharacterStats(10, 1, 1, 1, 1), Host.Scenes.Skinned()));
        var game = Game();
        int dusks = 0, ticks = 0;
        game.DangerTimeStarted += () => dusks++;
        game.NightDifficultyIncrease += () => ticks++;

        PlayFirstMission();
        Assert.True(game.WaveInfo.IsWaveRunning);
        Assert.Equal(1, game.WaveInfo.WaveNumber);
        Assert.IsType<TimeBasedWaveProgress>(game.DayProgress);

        EngineLoop.Run(game.TimeUntilNight - 1f);
        Assert.InRange(game.DayProgress.Progress, 0.9f, 0.999f);
        Assert.Equal(0, dusks);
        // The day HUD: the day's time left and the sun's way across the bar.
        var waveTime = World.Find("Canvas/GameTime/WaveTime").GetComponent<TMPro.TextMeshProUGUI>();
        var sunMoon = Object.FindObjectOfType<SunMoonBar>();
        Assert.Equal(Color.white, waveTime.color);
        Assert.InRange(sunMoon.Percentage, 0.9f, 0.999f);

        EngineLoop.Run(2f);
        Assert.Equal(1, dusks);
        Assert.Equal(Color.red, waveTime.color);
        Assert.Equal(((TimeBasedWaveProgress)game.DayProgress).NightProgressRepresentation, waveTime.text);
        Assert.Equal(1f, sunMoon.Percentage);
        EngineLoop.Run(25f);
        Assert.Equal(1, dusks);
        Assert.Equal(2, ticks);
        Assert.True(game.WaveInfo.IsWaveRunning);
    }

    [Fact]
    public void J10_ChooseTheDaysMission()
    {
        Enter(5);
        var game = Game();
        string Seeds(IMission[] missions) => string.Join(",", missions.Select(m => ((MapMission)m).MapSettings.seed));
        var missions = game.GetAvailableMissions();
        Assert.Equal(3, missions.Length);
        Assert.Equal(Seeds(missions), Seeds(game.GetAvailableMissions()));
        game.WaveInfo.WaveNumber = 1;
        Assert.NotEqual(Seeds(missions), Seeds(game.GetAvailableMissions()));
        game.WaveInfo.WaveNumber = 0;

        EngineLoop.Step(1f / 60f);
        missions = game.GetAvailableMissions();
        game.StartSpecificMission(missions[1]);
        Assert.Same(missions[1], game.MissionManager.SelectedMission);
        Assert.Equal(1, game.MissionManager.SelectedMissionIndex);
        PlayUntilTheDayBegins();
        var size = ((MapMission)missions[1]).MapSettings.sizeVector;
        Assert.Equal(size.x * size.y, Object.FindObjectOfType<TileMapGenerator>().PlayableTiles.Count);
    }
}
