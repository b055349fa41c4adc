// Jobs J14, J27: the zombies of a day, spawning and growing with the run's threat; the final wave through the factory.
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A fresh session in the Game scene, in a run of this seed, with one survivor waiting to join the team: it can
    /// loot and go through the factory's doors.</summary>
    static CharacterBehaviour Enter(int seed, int health = 10)
    {
        World.Fresh();
        World.NewRun(seed);
        World.Load(Host.Scenes.Game);
        var survivor = new GameObject("Survivor");
        survivor.SetActive(false);
        survivor.AddComponent<AIPathDDFast>();
        survivor.AddComponent<FleeToBaseHandler>();
        survivor.AddComponent<GroupToFactoryDoorHandler>();
        survivor.AddComponent<LootableProgressLootBehaviour>();
        survivor.AddComponent<LootSack>();
        var behaviour = survivor.AddComponent<CharacterBehaviour>();
        behaviour.AssignCharacter(new Character(new CharacterStats(health, 1, 1, 1, 1), Host.Scenes.Skinned()));
        survivor.SetActive(true);
        return behaviour;
    }

    /// <summary>Chooses the mission and plays until the day runs: the day's driver dispatches the truck, the map is
    /// generated under the loading screen, the wave starts and the truck drives in and unloads the survivor.
    /// <paramref name="atStart"/> runs one frame after the wave started. Returns the seconds played since the wave started.</summary>
    static float Play(IMission mission, CharacterBehaviour survivor, System.Action atStart = null)
    {
        EngineLoop.Step(1f / 60f);
        Game().StartSpecificMission(mission);
        for (int i = 0; i < 600 && !Game().WaveInfo.IsWaveRunning; i++) EngineLoop.Step(1f / 60f);
        Assert.True(Game().WaveInfo.IsWaveRunning);
        float started = Time.time;
        EngineLoop.Step(1f / 60f);
        atStart?.Invoke();
        for (int i = 0; i < 600 && !survivor.IsVisible; i++) EngineLoop.Step(1f / 60f);
        Assert.True(Game().WaveInfo.IsWaveRunning);
        Assert.True(survivor.IsVisible);
        return Time.time - started;
    }

    /// <summary>Wins the day and plays until the truck has driven back to the base and unloaded the survivor there.</summary>
    static void WinAndReturn(CharacterBehaviour survivor)
    {
        bool returned = false;
        System.Action onReturned = () => returned = true;
        var dispatcher = Object.FindObjectOfType<SurvivorTruckDispatcher>();
        dispatcher.OnFinishedReturning += onReturned;
        Game().WinWave();
        for (int i = 0; i < 1200 && !(returned && survivor.IsVisible); i++) EngineLoop.Step(1f / 60f);
        dispatcher.OnFinishedReturning -= onReturned;
        Assert.True(returned);
        Assert.True(survivor.IsVisible);
        Assert.False(Game().WaveInfo.IsWaveRunning);
    }

    static StupidEnemy[] Zombies() => Object.FindObjectsOfType<StupidEnemy>().Where(z => z.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void J14_ZombiesSpawnAndGrow()
    {
        World.StartRun(8);
        var spawned = new System.Collections.Generic.List<(StupidEnemy zombie, float time)>();
        EnemySpawnObserver.Instance.SpawnedDamagable += d => spawned.Add(((StupidEnemy)d, Time.time));
        var available = Object.FindObjectOfType<AvailableZombieManager>();
        string Kinds(float from, float to) => string.Join(",", spawned.Where(s => s.time >= from && s.time < to)
            .GroupBy(s => s.zombie.TypeStats.Id + "@" + s.zombie.Level).OrderBy(g => g.Key).Select(g => g.Key + "x" + g.Count()));

        // Day 1 at threat 0, a mission of normal threat: walkers only, at level 1; as the day begins the first spawn of 3,
        // those on the map and those lurking, and the day event's runner; then 3 every 7.5 seconds.
        World.StartDay();
        float start = spawned[0].time;
        Assert.Equal("walker", available.SelectedZombieTypes.Single().ZombieType.Id);
        Assert.Equal(MapThreatLevel.NORMAL, ((MapMission)Game().MissionManager.SelectedMission).MapSettings.threatLevel);
        Assert.Equal("walker@1x6", Kinds(start, start + 0.1f));
        Assert.Contains(Object.FindObjectsOfType<StupidEnemy>(), z => z.TypeStats.Id == "runner");
        World.Type("step 12");
        Assert.Equal("walker@1x3", Kinds(start + 7f, start + 8f));
        Assert.Equal("", Kinds(start + 1f, start + 7f) + Kinds(start + 8f, start + 15f));

        // A later day of the run, at threat 5 (its next iteration): the runner joins the kinds, and the day's zombies come
        // at level 6.
        World.ContinueSavedRun(run => run.ThreatLevel = 5);
        spawned.Clear();
        EnemySpawnObserver.Instance.SpawnedDamagable += d => spawned.Add(((StupidEnemy)d, Time.time));
        World.StartDay();
        Assert.Equal(new[] { "walker", "runner" }, Object.FindObjectOfType<AvailableZombieManager>().SelectedZombieTypes.Select(t => t.ZombieType.Id));
        Assert.All(spawned, s => Assert.Equal(6, s.zombie.Level));
        Assert.Contains(spawned, s => s.zombie.TypeStats.Id == "runner");
    }

    [Fact]
    public void J27_FinalWave()
    {
        var survivor = Enter(9, health: 100000);
        Random.InitState(9);
        // The scene's factory: its first room beside the truck once the map is made, the second further off.
        var rooms = Host.Scenes.FactoryRooms;
        EngineLoop.Step(1f / 60f);
        var game = Game();
        var final = Object.FindObjectOfType<FinalWaveController>();
        var sack = survivor.GetComponent<LootSack>();
        bool? finished = null;
        game.GameFinished += won => finished = won;

        // All four map pieces found: the final wave is among the day's missions.
        Assert.DoesNotContain(game.GetAvailableMissions(), m => m is FinalWaveMission);
        var pieces = (MapPieceManager)typeof(MissionSelectionManager).GetField("mapPieceManager",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game.MissionManager);
        for (int i = 0; i < 4; i++) pieces.AddPiece();
        Play(game.GetAvailableMissions().OfType<FinalWaveMission>().Single(), survivor);
        Assert.True(final.FinalWaveActivated);
        Assert.Equal(0, final.RoomIndex);
        Assert.Equal(0f, game.DayProgress.Progress);

        // The first room: its alarm goes off; its boss dies and drops the key, which unlocks the door.
        EngineLoop.Run(6f);
        Assert.True(rooms[0].GetComponentInChildren<FactoryAlarmSystem>().AlarmOn);
        Assert.Equal(1f, game.DayProgress.Progress);
        var door = rooms[0].GetComponentInChildren<FactoryDoor>(true);
        Assert.False(door.gameObject.activeInHierarchy);
        var boss = Object.FindObjectsOfType<StupidEnemy>().Single(z => z.TypeStats.Id == "boss");
        Assert.True(Vector2.Distance(rooms[0].transform.Find("ZombieSpawn").position, boss.Position) < 2f); // in its room
        boss.DealDamage(new Damage { damage = 1000000, damageType = DamageType.Kinetic });
        EngineLoop.Run(1f);
        Object.FindObjectOfType<LootableFactoryKey>().Loot(sack);
        Assert.True(final.HasADoorKey);
        Assert.True(door.gameObject.activeInHierarchy);

        // The survivor opens the door and goes through: the second room, its spawn point, the key used up, the alarm off.
        door.Loot(sack);
        for (int i = 0; i < 1200 && final.RoomIndex == 0; i++) EngineLoop.Step(1f / 60f);
        Assert.Equal(1, final.RoomIndex);
        Assert.True(survivor.IsVisible);
        Assert.True(Vector2.Distance(survivor.Position, rooms[1].SpawnPosition) < 1.5f);
        Assert.False(final.HasADoorKey);
        Assert.False(rooms[0].GetComponentInChildren<FactoryAlarmSystem>().AlarmOn);
        Assert.Null(finished);

        // The second room: the machine holds the key of the last door; through it the run is won.
        rooms[1].GetComponentInChildren<GenericLootableMachine>().Loot(sack);
        for (int i = 0; i < 20 && Object.FindObjectOfType<LootableFactoryKey>() == null; i++) EngineLoop.Run(1f);
        Object.FindObjectOfType<LootableFactoryKey>().Loot(sack);
        EngineLoop.Step(1f / 60f);
        rooms[1].GetComponentInChildren<FactoryDoor>().Loot(sack);
        for (int i = 0; i < 20 && finished == null; i++) EngineLoop.Run(1f);
        Assert.True(finished);
        Assert.True(final.IsFinaLWaveWon());
        Assert.False(game.WaveInfo.IsWaveRunning);
    }
}
