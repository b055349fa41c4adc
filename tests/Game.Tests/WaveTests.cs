// Jobs J14, J27: the zombies of a day, spawning and growing with the run's threat; the final wave through the factory.
using System.Linq;
using MapGeneration;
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
        RunStateFactory.InjectInstance(Host.Scenes.Set(new RunState(seed), "characters", new Character[0]));
        World.Load(Host.Scenes.Game);
        var survivor = new GameObject("Survivor", typeof(AIPathDDFast));
        var behaviour = survivor.AddComponent<CharacterBehaviour>();
        behaviour.AssignCharacter(new Character(new CharacterStats(health, 1, 1, 1, 1), null));
        survivor.AddComponent<FleeToBaseHandler>();
        survivor.AddComponent<GroupToFactoryDoorHandler>();
        survivor.AddComponent<LootableProgressLootBehaviour>();
        survivor.AddComponent<LootSack>();
        return behaviour;
    }

    /// <summary>Starts the mission and plays until its map is done and the day runs.</summary>
    static void Play(IMission mission)
    {
        var map = Object.FindObjectOfType<MapGenerationCoordinator>();
        bool ready = false;
        map.MapResized += b => ready = true;
        Game().StartSpecificMission(mission);
        for (int i = 0; i < 600 && !ready; i++) EngineLoop.Step(1f / 60f);
        EngineLoop.Step(1f / 60f);
        Assert.True(Game().WaveInfo.IsWaveRunning);
    }

    static StupidEnemy[] Zombies() => Object.FindObjectsOfType<StupidEnemy>().Where(z => z.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void J14_ZombiesSpawnAndGrow()
    {
        Enter(8);
        Random.InitState(8);
        var walker = Host.Scenes.Fight();
        var spawner = Host.Scenes.Zombies(walker, Host.Scenes.Runner(), initial: 6, lurking: 3);
        EngineLoop.Step(1f / 60f);
        var available = Object.FindObjectOfType<AvailableZombieManager>();
        string Seen(int level) => string.Join(",", Zombies().Where(z => z.Level == level).GroupBy(z => z.TypeStats.Id).OrderBy(g => g.Key).Select(g => g.Key + "x" + g.Count()));

        // Day 1 at threat 0 on a normal map: 5 initial, 3 spawned, then 2 lurking walkers at level 1, and the day event's runner.
        Play(Game().GetAvailableMissions()[0]);
        Assert.Equal("walker", available.SelectedZombieTypes.Single().ZombieType.Id);
        Assert.Equal("runnerx1,walkerx8", Seen(1));
        EngineLoop.Run(0.2f);
        Assert.Equal("runnerx1,walkerx10", Seen(1));
        EngineLoop.Run(7.5f);
        Assert.Equal("runnerx1,walkerx13", Seen(1));
        // A night tick strengthens the next spawn: one level up, one zombie more.
        Game().ForceNightDifficultyIncrease();
        EngineLoop.Run(7.5f);
        Assert.Equal("walkerx4", Seen(2));

        // The threat reaches its next iteration: the runner joins the kinds, and day 2's zombies come at level 6.
        GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel = 5;
        Assert.Equal(new[] { "walker", "runner" }, available.SelectedZombieTypes.Select(t => t.ZombieType.Id));
        Game().WinWave();
        Play(Game().GetAvailableMissions()[0]);
        EngineLoop.Run(0.2f);
        var day2 = Zombies().Where(z => z.Level == 6).ToArray();
        Assert.Equal(11, day2.Length);
        Assert.Contains(day2, z => z.TypeStats.Id == "walker");
        Assert.True(day2.Count(z => z.TypeStats.Id == "runner") > 1);
    }

}
