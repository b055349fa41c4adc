// Jobs J10, J11, J13: a day on the map — the day's missions, the map of the mission, day turning to night.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class DayTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A returning player's new run of the seed and its first day's map: the map mission chosen, the map generated
    /// under the loading screen, the day begun. Returns the mission, the map's bounds and its tiles.</summary>
    static (MapMission mission, Bounds bounds, string[] tiles) PlayFirstMission(int seed)
    {
        World.StartRun(seed);
        Bounds? bounds = null;
        Object.FindObjectOfType<MapGenerationCoordinator>().MapResized += b => bounds = b;
        var game = World.StartDay();
        var mission = (MapMission)game.MissionManager.SelectedMission;
        Assert.NotNull(bounds);
        var tileMap = Object.FindObjectOfType<TileMapGenerator>();
        Assert.Equal(mission.MapSettings.sizeVector.x * mission.MapSettings.sizeVector.y, tileMap.PlayableTiles.Count);
        var tiles = tileMap.transform.Cast<Transform>().Select(t => t.name + t.localPosition).ToArray();
        return (mission, bounds.Value, tiles);
    }

    [Fact]
    public void J11_GenerateMap()
    {
        var (mission, bounds, tiles) = PlayFirstMission(7);
        Assert.True(tiles.Length > 0);
        Assert.NotNull(Object.FindObjectOfType<MapGenerationCoordinator>().SurvivorSpawnPoint);

        var (again, bounds2, tiles2) = PlayFirstMission(7);
        Assert.Equal(mission.MapSettings.seed, again.MapSettings.seed);
        Assert.Equal(tiles, tiles2);
        Assert.Equal(bounds, bounds2);
    }

    [Fact]
    public void J13_DayTurnsToNight()
    {
        World.StartRun(3);
        var game = Game();
        int dusks = 0, ticks = 0;
        game.DangerTimeStarted += () => dusks++;
        game.NightDifficultyIncrease += () => ticks++;
        World.StartDay();
        Assert.Equal(1, game.WaveInfo.WaveNumber);
        Assert.IsType<TimeBasedWaveProgress>(game.DayProgress);

        // The team fights on through the day; a second before dusk, the day HUD shows the day's time left and the sun's way
        // across the bar.
        for (int i = 0; i < 200 && game.DayProgress.Progress < 0.98f; i++) World.Type("step 0.5");
        Assert.InRange(game.DayProgress.Progress, 0.98f, 0.999f);
        Assert.Equal(0, dusks);
        var waveTime = World.Find("Canvas/GameTime/WaveTime").GetComponent<TMPro.TextMeshProUGUI>();
        var sunMoon = Object.FindObjectOfType<SunMoonBar>();
        Assert.Equal(Color.white, waveTime.color);
        Assert.InRange(sunMoon.Percentage, 0.95f, 0.999f); // refreshed every second

        // Night falls: the HUD turns to the night, and every ten seconds a night tick raises the difficulty: the zombies
        // spawned after it come a level higher.
        World.Type("step 2");
        Assert.Equal(1, dusks);
        Assert.Equal(Color.red, waveTime.color);
        Assert.Equal(((TimeBasedWaveProgress)game.DayProgress).NightProgressRepresentation, waveTime.text);
        Assert.Equal(1f, sunMoon.Percentage);
        Assert.DoesNotContain(Object.FindObjectsOfType<StupidEnemy>(), z => z.Level > 1);
        for (int i = 0; i < 20 && !Object.FindObjectsOfType<StupidEnemy>().Any(z => z.Level > 1); i++) World.Type("step 1");
        Assert.Equal(1, dusks);
        Assert.Equal(1, ticks);
        Assert.True(game.WaveInfo.IsWaveRunning);
        Assert.Contains(Object.FindObjectsOfType<StupidEnemy>(), z => z.Level == 2);
        // By night the zombies run faster, by a tenth of their type's speed a level, no more.
        float Speed(StupidEnemy z) => z.GetComponent<IPathfinder>().MaxSpeed / z.TypeStats.MovementSpeed;
        Assert.All(Object.FindObjectsOfType<StupidEnemy>(), z => Assert.InRange(Speed(z), 0f, 1f + 0.1f * z.Level + 0.001f));
        Assert.Contains(Object.FindObjectsOfType<StupidEnemy>(), z => Speed(z) > 1.05f);
    }

    [Fact]
    public void J10_ChooseTheDaysMission()
    {
        World.StartRun(5);
        var game = Game();
        string Seeds(IMission[] missions) => string.Join(",", missions.Select(m => ((MapMission)m).MapSettings.seed));
        var missions = game.GetAvailableMissions();
        Assert.Equal(3, missions.Length);
        Assert.Equal(Seeds(missions), Seeds(game.GetAvailableMissions()));

        // The base's start button deals the day's missions as cards; the second card starts the second mission, on its map.
        World.Type("press Canvas/Base/Start", "step 1");
        var cards = World.Find("Canvas/Missions/Cards").GetComponentsInChildren<MissionCard>();
        Assert.Equal(Seeds(missions), Seeds(cards.Select(c => c.Mission).ToArray()));
        World.Type("press Canvas/Missions/Cards/MissionCard(Clone)#2", "step 0.5");
        Assert.Same(cards[1].Mission, game.MissionManager.SelectedMission);
        Assert.Equal(1, game.MissionManager.SelectedMissionIndex);
        for (int i = 0; i < 30 && !game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        Assert.True(game.WaveInfo.IsWaveRunning);
        var size = ((MapMission)cards[1].Mission).MapSettings.sizeVector;
        Assert.Equal(size.x * size.y, Object.FindObjectOfType<TileMapGenerator>().PlayableTiles.Count);
    }
}
