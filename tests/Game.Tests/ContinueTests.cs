// Job J03: continue a saved run from the main menu.
using System.Linq;
using UnityEngine;
using Xunit;

public class ContinueTests
{
    [Fact]
    public void J03_ContinueASavedRun()
    {
        // A run played: a returning player's new run, its starting team, a day on the map won, the loot of a house kept; back
        // at the base the team is fed, which saves the run.
        World.StartRun(5);
        var errors = MenuTestsErrors.Collect();
        World.StartDay();
        bool fed = World.LootAHouseAndDriveBack();
        Assert.True(fed);
        var saved = RunStateFactory.Instance;
        var team = saved.Characters.Select(c => (c.GUID, c.Name, c.Representation.SkinId)).ToArray();
        Assert.Equal(2, team.Length);
        int parts = (int)GameBalance.Instance.PartsBalance.Amount;
        Assert.True(parts > 0);
        Assert.Equal(8, (int)GameBalance.Instance.FoodBalance.Amount);

        // The program starts again: the menu offers Continue, and Continue takes the saved run into the Game scene.
        World.Restart();
        World.Load(Host.Scenes.MainMenu);
        Assert.True(World.Find("Canvas/Continue").activeSelf);
        string loaded = null;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
        World.Type("press Canvas/Continue", "step 2");

        Assert.Equal(Host.Scenes.Game, loaded);
        var run = RunStateFactory.Instance;
        Assert.NotSame(saved, run);
        Assert.Equal(team, run.Characters.Select(c => (c.GUID, c.Name, c.Representation.SkinId)).ToArray());
        Assert.All(run.Characters, c => Assert.NotNull(c.Representation.Skin));
        Assert.Equal(2, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Length);
        Assert.Equal(1, RAGameManager.FindInstance().WaveInfo.WaveNumber);
        Assert.Equal(parts, (int)GameBalance.Instance.PartsBalance.Amount);
        Assert.Equal(8, (int)GameBalance.Instance.FoodBalance.Amount);
        Assert.Equal(0, GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel);
        Assert.Equal("normal", GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty.DifficultyId);
        Assert.Equal("standard", GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.SpecializationId);
        Assert.Equal(saved.RandomGeneratorForRun.Seed, run.RandomGeneratorForRun.Seed);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }
}
