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
        var survivor = Enter(8);
        Random.InitState(8);
        var walker = Host.Scenes.Fight();
        var spawner = Host.Scenes.Zombies(walker, Host.Scenes.Runner(), initial: 6, lurking: 3);
        EngineLoop.Step(1f / 60f);
        var available = Object.FindObjectOfType<AvailableZombieManager>();
        string Seen(int level) => string.Join(",", Zombies().Where(z => z.Level == level).GroupBy(z => z.TypeStats.Id).OrderBy(g => g.Key).Select(g => g.Key + "x" + g.Count()));

        // Day 1 at threat 0 on a normal map: 5 initial, 3 spawned, then 2 lurking walkers at level 1, and the day event's runner.
        float played = Play(Game().GetAvailableMissions()[0], survivor, () =>
        {
            Assert.Equal("walker", available.SelectedZombieTypes.Single().ZombieType.Id);
            Assert.Equal("runnerx1,walkerx8", Seen(1));
            EngineLoop.Run(0.2f);
            Assert.Equal("runnerx1,walkerx10", Seen(1));
        });
        EngineLoop.Run(7.7f - played); // 7.5 s after the 0.2 s above, counted from the wave's start
        Assert.Equal("runnerx1,walkerx13", Seen(1));
        // A night tick strengthens the next spawn: one level up, one zombie more.
        Game().ForceNightDifficultyIncrease();
        EngineLoop.Run(7.5f);
        Assert.Equal("walkerx4", Seen(2));

        // The threat reaches its next iteration: the runner joins the kinds, and day 2's zombies come at level 6.
        GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel = 5;
        Assert.Equal(new[] { "walker", "runner" }, available.SelectedZombieTypes.Select(t => t.ZombieType.Id));
        WinAndReturn(survivor);
        Play(Game().GetAvailableMissions()[0], survivor);
        EngineLoop.Run(0.2f);
        var day2 = Zombies().Where(z => z.Level == 6).ToArray();
        Assert.Equal(11, day2.Length);
        Assert.Contains(day2, z => z.TypeStats.Id == "walker");
        Assert.True(day2.Count(z => z.TypeStats.Id == "runner") > 1);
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
