// Jobs J15, J16: fights on the map between the starting team and the day's zombies.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FightTests
{
    [Fact]
    public void J15_SurvivorsFight()
    {
        World.StartRun(1);
        World.StartDay();
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        var kills = new List<(StupidEnemy zombie, IDamageDealer killer)>();
        KillObserver.Instance.DestroyedDamagable += (d, k) => kills.Add(((StupidEnemy)d, k));
        var experience = team.Select(s => s.Character.Stats.Experience).ToArray();

        // The team finds the zombies around the truck on its own, shoots at them and kills them; each kill is worth the
        // zombie's reward points in experience to its killer (the day event's runner too, which the kill observer does not see).
        for (int i = 0; i < 20 && kills.Count < 3; i++) World.Type("step 1");
        Assert.True(kills.Count >= 3);
        Assert.All(kills, k => Assert.Contains(k.killer, team));
        for (int i = 0; i < team.Length; i++)
            Assert.InRange(team[i].Character.Stats.Experience - experience[i], kills.Where(k => k.killer == (IDamageDealer)team[i]).Sum(k => (int)k.zombie.RewardPoints), 100);
        Assert.All(team, s => Assert.True(s.Character.Stats.CurrentHealth > 100));

        // Each survivor shows the ammo left in its pistol's clip; one whose clip is spent shows its reload in a bubble that fills.
        string Reloading() => team.Select(s => World.Type("show " + World.PathOf(s.gameObject)))
            .FirstOrDefault(shown => shown.Contains("ReloadingInfoBubble") && Regex.IsMatch(shown, @"Ammo\s+Fill \[bar 0\]")) ?? "";
        for (int i = 0; i < 40 && Reloading() == ""; i++) World.Type("step 0.25");
        Assert.Matches(@"ReloadingInfoBubble\s+fillImage \[bar [\d.]+\]", Reloading());
    }

    [Fact]
    public void J16_EnemiesAttack()
    {
        World.StartRun(2);
        World.StartDay();
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        var hits = new List<IDamageDealer>();
        foreach (var survivor in team) survivor.ReceivedDamage += (_, d) => hits.Add(d.dealer);

        // The squad holds its fire on a far corner of the screen: the zombies close in on it and hit it until a survivor dies.
        World.Type("mouse 0 0", "action AttackPosition down");
        for (int i = 0; i < 40 && team.All(s => s != null); i++) World.Type("step 0.5");
        var dead = team.Single(s => s == null);
        Assert.True(dead.Character.Stats.IsDead);
        Assert.All(hits, h => Assert.IsAssignableFrom<StupidEnemy>(h));
        Assert.Single(Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam);
        World.Type("step 1.5"); // the zombies look for a new target: the survivor left
        Assert.Contains(Object.FindObjectsOfType<StupidEnemy>(), z => z.currentTarget == (IDamagable)team.Single(s => s != null));
    }

    [Fact]
    public void SpecialEnemies_JoinTheRunAsItsThreatGrows()
    {
        // A later day of a run at threat 10, its third threat iteration: the jumper has joined the run's kinds of zombie.
        World.StartRun(4);
        World.ContinueSavedRun(run => run.ThreatLevel = 10);
        World.StartDay();
        Assert.Equal(new[] { "walker", "runner", "jumper" }, Object.FindObjectOfType<AvailableZombieManager>().SelectedZombieTypes.Select(t => t.ZombieType.Id));

        // Among the hits the team takes, those of the jumper's own attack: its landing on it.
        var hits = new List<(string kind, Damage damage)>();
        foreach (var survivor in Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam)
            survivor.ReceivedDamage += (_, d) => hits.Add((((StupidEnemy)d.dealer).TypeStats.Id, d));
        bool Landing((string kind, Damage damage) h) => h.kind == "jumper" && h.damage.damage == 20f;
        World.Type("mouse 0 0", "action AttackPosition down"); // the squad holds its fire on a far corner: the zombies close in
        for (int i = 0; i < 30 && !hits.Any(Landing); i++) World.Type("step 0.5");
        Assert.Contains(hits, Landing);
    }

    [Fact]
    public void GasZombie_ThrowsItsGasOnceTheTeamComesInRange()
    {
        // Seed 1 at threat 10 meets the gas zombie. One seen more than four times its range (5) from the team is still out of
        // range when it next looks for the team; it keeps looking, and throws its gas once the team is within that range.
        World.StartRun(1);
        World.ContinueSavedRun(run => run.ThreatLevel = 10);
        World.StartDay();
        var farOff = new HashSet<IDamageDealer>();
        var poisoners = new HashSet<IDamageDealer>();
        foreach (var survivor in Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam)
            survivor.ReceivedDamage += (_, d) => { if (d.damageType == DamageType.Poison) poisoners.Add(d.dealer); };
        for (int i = 0; i < 60 && !poisoners.Overlaps(farOff); i++)
        {
            World.Type("step 0.5");
            var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
            foreach (var gas in Object.FindObjectsOfType<ZombieGasSpawner>())
                if (team.All(s => Vector2.Distance(s.Position, gas.transform.position) > 20f)) farOff.Add(gas.GetComponent<StupidEnemy>());
        }
        Assert.True(poisoners.Overlaps(farOff));
    }
}
