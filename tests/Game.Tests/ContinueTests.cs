// Job J03: continue a saved run from the main menu.
using System.Linq;
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class ContinueTests
{
    [Fact]
    public void J03_ContinueASavedRun()
    {
        World.Fresh();
        var errors = MenuTestsErrors.Collect();

        // A run played: a new run from the menu, its starting team, a day on the map won, finds kept, the next day
        // prepared (which saves).
        SaveFactory.SaveFile.SetInt(TutorialManager.SaveKey, 1);
        SaveFactory.CryptedSaveFile.SetInt("introCutscenePlayed", 1);
        World.Load(Host.Scenes.MainMenu);
        World.Find("Canvas/New Run").GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(0.5f);
        World.Find("Canvas/Meta Tree/confirmButton").GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(2f);
        var game = RAGameManager.FindInstance();
        game.StartSpecificMission(game.GetAvailableMissions()[0]);
        // The truck drives the team out; the day begins on the generated map.
        for (int i = 0; i < 900 && !game.WaveInfo.IsWaveRunning; i++) EngineLoop.Step(1f / 60f);
        Assert.True(game.WaveInfo.IsWaveRunning);
        EngineLoop.Run(2f); // the truck drives in and unloads the team
        // The day is won; the truck drives back and the map day is finished behind the loading screen.
        game.WinWave();
        for (int i = 0; i < 1200 && GameObjectSingleton<GUIStateManager>.Instance.CurrentState != GUIState.Base; i++) EngineLoop.Step(1f / 60f);
        Assert.Equal(GUIState.Base, GameObjectSingleton<GUIStateManager>.Instance.CurrentState);
        // The truck arrives at the base and unloads the team, who are fed.
        bool fed = false;
        Object.FindObjectOfType<FoodResourceEffect>().OnFoodDistributed += _ => fed = true;
        for (int i = 0; i < 600 && !fed; i++) EngineLoop.Step(1f / 60f);
        Assert.True(fed);
        GameBalance.Instance.PartsBalance.AddAmount(12 - GameBalance.Instance.PartsBalance.Amount);
        GameBalance.Instance.FoodBalance.AddAmount(7 - GameBalance.Instance.FoodBalance.Amount);
        Host.Scenes.RunMapPieces().AddPiece();
        GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel = 5;
        game.StartNextWave();
        var saved = RunStateFactory.Instance;
        var team = saved.Characters.Select(c => (c.GUID, c.Name, c.Representation.SkinId)).ToArray();
        Assert.Equal(2, team.Length);
        Assert.Equal(1, saved.CurrentDay);

        // The program starts again: the menu offers Continue, and Continue takes the saved run into the Game scene.
        World.Restart();
        GameBalance.Instance.PartsBalance.AddAmount(-GameBalance.Instance.PartsBalance.Amount);
        GameBalance.Instance.FoodBalance.AddAmount(-GameBalance.Instance.FoodBalance.Amount);
        Host.Scenes.RunMapPieces().CurrentPieces = 0;
        World.Load(Host.Scenes.MainMenu);
        var continueButton = World.Find("Canvas/Continue");
        Assert.True(continueButton.activeSelf);
        string loaded = null;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
        continueButton.GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(2f);

        Assert.Equal(Host.Scenes.Game, loaded);
        var run = RunStateFactory.Instance;
        Assert.NotSame(saved, run);
        Assert.Equal(team, run.Characters.Select(c => (c.GUID, c.Name, c.Representation.SkinId)).ToArray());
        Assert.All(run.Characters, c => Assert.NotNull(c.Representation.Skin));
        Assert.Equal(2, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Length);
        Assert.Equal(1, RAGameManager.FindInstance().WaveInfo.WaveNumber);
        Assert.Equal(saved.Parts, run.Parts);
        Assert.Equal(12, (int)GameBalance.Instance.PartsBalance.Amount);
        Assert.Equal(7, (int)GameBalance.Instance.FoodBalance.Amount);
        Assert.Equal(1, Host.Scenes.RunMapPieces().CurrentPieces);
        Assert.Equal(5, GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel);
        Assert.Equal("normal", GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty.DifficultyId);
        Assert.Equal("standard", GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.SpecializationId);
        Assert.Equal(saved.RandomGeneratorForRun.Seed, run.RandomGeneratorForRun.Seed);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }
}
