// Jobs J14, J27: the zombies of a day, spawning and growing with the run's threat; the final wave through the factory.
using System.Linq;
using UnityEngine;
using Xunit;

public class WaveTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    [Fact]
    public void J14_ZombiesSpawnAndGrow()
    {
        World.StartRun(6);
        var spawned = new System.Collections.Generic.List<(StupidEnemy zombie, float time)>();
        EnemySpawnObserver.Instance.SpawnedDamagable += d => spawned.Add(((StupidEnemy)d, Time.time));
        var available = Object.FindObjectOfType<AvailableZombieManager>();
        string Kinds(float from, float to) => string.Join(",", spawned.Where(s => s.time >= from && s.time < to)
            .GroupBy(s => s.zombie.TypeStats.Id + "@" + s.zombie.Level).OrderBy(g => g.Key).Select(g => g.Key + "x" + g.Count()));

        // Day 1 at threat 0, a mission of normal threat: walkers only, at level 1; as the day begins the first spawn of 3,
        // those on the map and those lurking; then 3 every 7.5 seconds.
        var started = new System.Collections.Generic.List<AbstractGameEvent>();
        GameEventManager.Instance.EventStarted += started.Add;
        World.StartDay();
        float start = spawned[0].time;
        Assert.Equal("walker", available.SelectedZombieTypes.Single().ZombieType.Id);
        Assert.Equal(MapThreatLevel.NORMAL, ((MapMission)Game().MissionManager.SelectedMission).MapSettings.threatLevel);
        Assert.Equal("walker@1x6", Kinds(start, start + 0.1f));
        // The day's card drew the day event of an attack on the base: it starts with the day (its banner shows it), and the
        // truck holds a target that the zombies go for.
        Assert.IsType<BaseAttackEvent>(Assert.Single(started));
        Assert.Contains("Title \"Events/BaseAttack\"", World.Type("show Canvas/GameEvent"));
        Assert.True(World.Find("Truck/BaseAttack/Target").activeInHierarchy);
        World.Type("step 12");
        Assert.Equal("walker@1x3", Kinds(start + 7f, start + 8f));
        Assert.Equal("", Kinds(start + 1f, start + 7f) + Kinds(start + 8f, start + 15f));

        // The run saved at the base before its fourth day: back from that day (its third card's, of normal threat) the threat
        // rises by 5 (its next iteration). A bubble over the paused base shows it risen from 1 to 6 until its button dismisses it.
        World.ContinueSavedRun(run => run.CurrentDay = 3);
        World.Type("press Canvas/Base/Start", "step 1", "press Canvas/Missions/Cards/MissionCard(Clone)#3");
        for (int i = 0; i < 30 && !Game().WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        World.Type("step 3");
        World.BackToTruck();
        const string Bubble = "BaseUI/Canvas/ZombieStrengthenInfoBubble";
        for (int i = 0; i < 40 && !World.Find(Bubble + "/clickableButton").activeInHierarchy; i++) World.Type("step 0.5");
        var risen = World.Type("show " + Bubble);
        Assert.Contains("newLevelField \"6\"", risen);
        Assert.Contains("oldLevelField \"1\"", risen);
        Assert.Contains("increasedObject", risen);
        Assert.DoesNotContain("decreasedObject", risen);
        Assert.Equal(0f, Time.timeScale);
        World.Type($"press {Bubble}/clickableButton", "step 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(World.Find(Bubble).activeInHierarchy);

        // The fifth day, at threat 5: the runner joins the kinds, and the day's zombies come at level 6.
        World.Type("step 12");
        spawned.Clear();
        EnemySpawnObserver.Instance.SpawnedDamagable += d => spawned.Add(((StupidEnemy)d, Time.time));
        World.StartDay();
        Assert.Equal(new[] { "walker", "runner" }, Object.FindObjectOfType<AvailableZombieManager>().SelectedZombieTypes.Select(t => t.ZombieType.Id));
        Assert.All(spawned, s => Assert.Equal(6, s.zombie.Level));
        Assert.Contains(spawned, s => s.zombie.TypeStats.Id == "runner");
    }

    [Fact]
    public void ThreatPastAnIteration_BringsTheNextKind()
    {
        // A run saved at threat 6 (5 from its fifth day and 1 from a rare mission) is into its third threat iteration: the
        // day's zombies are of a special kind too, the one the run's seed draws (seed 1: the gas zombie).
        World.StartRun(1);
        World.ContinueSavedRun(run => run.ThreatLevel = 6);
        World.StartDay();
        Assert.Contains(Object.FindObjectsOfType<StupidEnemy>(), z => z.TypeStats.Id == "gas");
    }

    [Fact]
    public void J27_FinalWave()
    {
        // A returning player's run saved at the base the day its fourth map piece was found: the next day's cards are event
        // days; after one, the final wave is dealt beside the maps.
        World.StartRun(2);
        World.ContinueSavedRun(run => { run.FoundMapPieces = 4; run.HasEventChoice = true; });
        World.Type("press Canvas/Base/Start", "step 1");
        Assert.DoesNotContain(Game().GetAvailableMissions(), m => m is FinalWaveMission);
        World.Type("press Canvas/Missions/Cards/MissionCard(Clone)", "step 8", "press Canvas/Base/Start", "step 1");
        Assert.IsType<FinalWaveMission>(Game().GetAvailableMissions()[3]);
        var final = Object.FindObjectOfType<FinalWaveController>();
        bool? finished = null;
        Game().GameFinished += won => finished = won;
        World.Type("press Canvas/Missions/Cards/MissionCard(Clone)#4", "step 8");
        Assert.True(final.FinalWaveActivated);
        Assert.False(World.Find("Canvas/GameTime/WaveTime").activeSelf); // no day's time in the final wave
        // The player keeps the horde off the team: the airstrike (it spares the survivors), each time its energy is full, on
        // the thickest group of zombies near the team (or anywhere, while none is near).
        var airstrike = Object.FindObjectOfType<ClickerUsable>(true);
        void Strike()
        {
            var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Select(s => (Vector2)s.transform.position).ToArray();
            var zombies = Object.FindObjectsOfType<StupidEnemy>().Select(z => (Vector2)z.Position).ToArray();
            var near = zombies.Where(z => team.Any(s => (s - z).magnitude < 4f)).ToArray();
            if (((EnergyType)airstrike.TokenType).AvailableTokens < 10 || zombies.Length == 0) return;
            var target = (near.Length > 0 ? near : zombies).OrderByDescending(z => zombies.Count(o => (o - z).magnitude < 2f)).First();
            if (Object.FindObjectOfType<UsableManager>().CurrentActiveUsable != airstrike) World.Type("press BasicPowers/UsableToggle(Clone)");
            World.RightClickOn(target);
        }
        var alarm = World.Find("BossRoom/Alarm").GetComponent<FactoryAlarmSystem>();
        bool alarmWentOff = false;
        void StepUntil(System.Func<bool> done) { for (int i = 0; i < 40 && !done(); i++) { Strike(); World.Type("step 0.5"); alarmWentOff |= alarm.AlarmOn; } }

        // The first room beside the truck: its alarm goes off; the team kills its boss, whose key it picks up; the door
        // shows and, clicked, is opened: the team goes through into the second room, the key used up, the alarm off.
        Assert.False(World.Find("BossRoom/Door/Lootable").activeInHierarchy);
        StepUntil(() => Object.FindObjectOfType<LootableFactoryKey>() != null);
        World.HoldMouseOver(Object.FindObjectOfType<LootableFactoryKey>().Position, 10f, () => final.HasADoorKey);
        StepUntil(() => alarmWentOff);
        Assert.True(alarmWentOff);
        Assert.DoesNotContain(Object.FindObjectsOfType<StupidEnemy>(), z => z.TypeStats.Id == "boss");
        World.PanTo(World.Find("BossRoom/Door/Lootable"));
        World.Type("click BossRoom/Door/Lootable");
        StepUntil(() => final.RoomIndex == 1);
        Assert.Equal(1, final.RoomIndex);
        Assert.False(final.HasADoorKey);
        Assert.False(alarm.AlarmOn);

        // The second room: the machine clicked holds the key of the last door; through it the run is won.
        World.PanTo(World.Find("MachineRoom/Machine"));
        World.Type("click MachineRoom/Machine");
        StepUntil(() => Object.FindObjectOfType<LootableFactoryKey>() != null);
        World.HoldMouseOver(Object.FindObjectOfType<LootableFactoryKey>().Position, 10f, () => final.HasADoorKey);
        World.Type("click MachineRoom/Door/Lootable");
        StepUntil(() => finished != null);
        Assert.True(finished);
        Assert.True(final.IsFinaLWaveWon());
        World.Type("step 8");
        Assert.True(World.Find("Canvas/EndGamePanel/victoryObject").activeSelf);
        Assert.StartsWith("content\n  winningTeamTitle\n  Survivor(Clone)", World.Type("show Canvas/EndGameSurvivorPanel/content").Replace("\r", "")); // J26: the team
    }
}
