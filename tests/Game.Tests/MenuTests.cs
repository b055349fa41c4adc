// Jobs J01, J02 and J06: boot to the main menu, start a new run, leave, quit and pause.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class MenuTests
{
    [Fact]
    public void J01_BootToMainMenu()
    {
        World.Fresh();
        var errors = MenuTestsErrors.Collect();
        World.Load(Host.Scenes.MainMenu);
        Assert.False(World.Find("Canvas/Continue").activeSelf);

        // The run the game keeps in the save, written to disk; on the next boot Continue is offered.
        var menu = Object.FindObjectOfType<MainMenuController>();
        var save = (SaveGameManager)typeof(MainMenuController).GetField("saveGameManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
        GameObjectSingleton<DifficultySelectionState>.Instance.ChangeDifficulty(ScriptableObject.CreateInstance<Difficulty>());
        GameObjectSingleton<RunSpecializationSelection>.Instance.ChangeSpecilization(ScriptableObject.CreateInstance<RunSpecialization>());
        save.Save();
        save.Persist();
        World.Restart();
        World.Load(Host.Scenes.MainMenu);
        Assert.True(World.Find("Canvas/Continue").activeSelf);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }

    [Fact]
    public void J06_LeaveQuitAndPause()
    {
        World.Fresh();
        var errors = MenuTestsErrors.Collect();
        World.Load(Host.Scenes.MainMenu);

        // Pause stops time; a slow-down request holds while paused and returns on resume.
        var pause = GameObjectSingleton<PauseManager>.Instance;
        var slow = GameObjectSingleton<TimeScaleManager>.Instance;
        slow.SetTimeScaleRequest(this, 0.5f);
        Assert.Equal(0.5f, Time.timeScale);
        pause.SetPaused(true);
        Assert.Equal(0f, Time.timeScale);
        slow.SetTimeScaleRequest(this, 0.25f);
        Assert.Equal(0f, Time.timeScale);
        pause.SetPaused(false);
        Assert.Equal(0.25f, Time.timeScale);
        slow.RemoveTimeScaleRequest(this);
        Assert.Equal(1f, Time.timeScale);

        // The pause menu's button opens it (time stops) and closes it (time runs on).
        var pauseObject = Host.Scenes.Make("Pause Menu", null);
        pauseObject.SetActive(false);
        var pauseMenu = pauseObject.AddComponent<PauseMenu>();
        var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
        Host.Scenes.Set(Host.Scenes.Set(pauseMenu, "tweenSetting", tween), "canvasGroup", pauseObject.AddComponent<CanvasGroup>());
        Host.Scenes.Set(pauseMenu, "background", Host.Scenes.Make("Background", pauseObject.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>());
        Host.Scenes.Set(pauseMenu, "panel", Host.Scenes.Make("Panel", pauseObject.transform).transform);
        pauseObject.SetActive(true);
        EngineLoop.Step(1f / 60f);
        pauseMenu.TryToPause();
        Assert.True(pauseMenu.IsExpanded);
        Assert.Equal(0f, Time.timeScale);
        pauseMenu.TryToPause();
        Assert.False(pauseMenu.IsExpanded);
        Assert.Equal(1f, Time.timeScale);

        // Speed-up toggles.
        var camera = Host.Scenes.Make("Main Camera", null, typeof(Camera), typeof(CameraFilterPack_TV_VHS));
        camera.tag = "MainCamera";
        var speeds = Host.Scenes.Make("Speed", null);
        speeds.SetActive(false);
        var manipulator = speeds.AddComponent<TimeManipulator>();
        foreach (var name in new[] { "speed1XToggle", "speed2XToggle", "speed4XToggle" })
            Host.Scenes.Set(manipulator, name, Host.Scenes.Make(name, speeds.transform, typeof(UnityEngine.UI.Toggle)).GetComponent<UnityEngine.UI.Toggle>());
        speeds.SetActive(true);
        EngineLoop.Step(1f / 60f);
        World.Find("Speed/speed4XToggle").GetComponent<UnityEngine.UI.Toggle>().Press();
        Assert.Equal(4f, Time.timeScale);
        Assert.True(camera.GetComponent<CameraFilterPack_TV_VHS>().enabled);
        World.Find("Speed/speed1XToggle").GetComponent<UnityEngine.UI.Toggle>().Press();
        Assert.Equal(1f, Time.timeScale);

        // Back to the menu from a paused game: a fresh menu is loaded and the pause released.
        var oldMenu = Object.FindObjectOfType<MainMenuController>();
        pause.SetPaused(true);
        var back = Host.Scenes.Make("Back", null, typeof(BackToMenuButton)).GetComponent<BackToMenuButton>();
        back.OnPressed();
        EngineLoop.Run(2f);
        var newMenu = Object.FindObjectOfType<MainMenuController>();
        Assert.NotNull(newMenu);
        Assert.NotSame(oldMenu, newMenu);
        Assert.False(pause.Paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.DisabledPausing);

        World.Find("Canvas/Quit").GetComponent<UnityEngine.UI.Button>().Press();
        Assert.True(EngineLoop.QuitRequested);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }

    [Fact]
    public void J02_StartNewRun()
    {
        World.Fresh();
        var errors = MenuTestsErrors.Collect();
        SaveFactory.SaveFile.SetInt(TutorialManager.SaveKey, 1);
        SaveFactory.CryptedSaveFile.SetInt("introCutscenePlayed", 1);
        World.Load(Host.Scenes.MainMenu);
        string loaded = null;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;

        World.Find("Canvas/New Run").GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(0.5f);
        World.Find("Canvas/Meta Tree/confirmButton").GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(2f);
        Assert.Equal(Host.Scenes.Game, loaded);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }
}

static class MenuTestsErrors
{
    public static List<string> Collect()
    {
        var errors = new List<string>();
        Debug.MessageLogged += (type, message) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(message); };
        return errors;
    }
}
