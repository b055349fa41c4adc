// Job J03: continue a saved run from the main menu.
using System.Linq;
using UnityEngine;
using Xunit;

public class ContinueTests
{
    [Fact]
    public void J03_ContinueASavedRun()
    {
        // A returning player's new run, its starting team saved at the base.
        World.StartRun(5);
        var errors = MenuTestsErrors.Collect();
        var saved = RunStateFactory.Instance;
        var team = saved.Characters.Select(c => (c.GUID, c.Name, c.Representation.SkinId)).ToArray();
        Assert.Equal(2, team.Length);

        // The program starts again on that run as the game saved it on day 3 with 25 parts, 6 food and threat 4: the menu
        // offers Continue, and Continue takes the saved run into the Game scene.
        World.ContinueSavedRun(run => { run.CurrentDay = 3; run.Parts = 25; run.FoodAmount = 6; run.ThreatLevel = 4; });
        var run = RunStateFactory.Instance;
        Assert.NotSame(saved, run);
        Assert.Equal(team, run.Characters.Select(c => (c.GUID, c.Name, c.Representation.SkinId)).ToArray());
        Assert.All(run.Characters, c => Assert.NotNull(c.Representation.Skin));
        Assert.Equal(2, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Length);
        Assert.Equal(3, RAGameManager.FindInstance().WaveInfo.WaveNumber);
        Assert.Equal(25, (int)GameBalance.Instance.PartsBalance.Amount);
        Assert.Equal(6, (int)GameBalance.Instance.FoodBalance.Amount);
        Assert.Equal(4, GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel);
        Assert.Equal("normal", GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty.DifficultyId);
        Assert.Equal("standard", GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.SpecializationId);
        Assert.Equal(saved.RandomGeneratorForRun.Seed, run.RandomGeneratorForRun.Seed);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }
}
