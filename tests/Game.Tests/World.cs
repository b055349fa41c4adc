// Test helper: a fresh engine session for each test, with its own save folder, the host's scene builders, and the
// game's cached save files forgotten (as after a restart of the program).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    public static string DataPath { get; private set; }

    /// <summary>A new player's machine: an empty save folder, no Steam client signed in yet (the game starts one).</summary>
    public static void Fresh()
    {
        Facepunch.Steamworks.Client.Instance?.Dispose();
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Reboot();
    }

    /// <summary>The program ends (the session's objects end, so the game saves) and starts again on the same save.</summary>
    public static void Reboot()
    {
        EngineLoop.Reset();
        Rewired.HostInput.Reset();
        UnityEngine.Random.InitState(0); // each test's chances the same whatever ran before it
        Application.persistentDataPath = DataPath;
        Restart();
        Host.Scenes.RegisterAll();
        // No holiday covers a test's day unless the test sets one (J55): a holiday's gift on the map changes the runs.
        foreach (var holiday in Host.Scenes.Holidays)
            Host.Scenes.Set(holiday, "startMonth", DateTime.UtcNow.AddMonths(6).Month);
    }

    /// <summary>Forgets the save files, the run state, the balances, the social platform, the ad controller and the forced
    /// chances (ForcedProbabilityRandom) the game holds in memory, as a new run of the program would.</summary>
    public static void Restart()
    {
        foreach (var name in new[] { "_saveFile", "_cryptedSaveFile" })
            typeof(ZENRIVAN.SaveX.SaveFactory).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(ZENRIVAN.Social.SocialPlatformFactory).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Social.Active = null;
        typeof(ZENRIVAN.Ads.AdController).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        RunStateFactory.ResetInstance();
        typeof(GameBalance).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        ((System.Collections.IDictionary)typeof(ForcedProbabilityRandom).GetField("randomTable", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    /// <summary>Loads the scene.</summary>
    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Step(1f / 60f);
    }

    public static GameObject Find(string path) => Host.Commands.Find(path);

    /// <summary>The path the start's commands name the object by (Name#n for the n-th of same-named siblings).</summary>
    public static string PathOf(GameObject go)
    {
        var t = go.transform;
        var siblings = t.parent != null ? Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild) : go.scene.GetRootGameObjects().Select(r => r.transform);
        var n = siblings.TakeWhile(s => s != t).Count(s => s.name == t.name) + 1;
        var step = n > 1 ? t.name + "#" + n : t.name;
        return t.parent != null ? PathOf(t.parent.gameObject) + "/" + step : step;
    }

    /// <summary>Moves the mouse onto the world position and clicks there with the right button.</summary>
    public static void RightClickOn(Vector3 world)
    {
        var screen = Camera.main.WorldToScreenPoint(world);
        Type(FormattableString.Invariant($"mouse {screen.x} {screen.y}"), "key Mouse1");
    }

    /// <summary>Pans to the house, clicks it and plays until a survivor has looted it.</summary>
    public static void ClickAndLoot(LootableHouse house)
    {
        PanTo(house.gameObject);
        Type($"click {PathOf(house.gameObject)}");
        for (int i = 0; i < 30 && !house.WasLootet; i++) Type("step 0.5");
    }

    /// <summary>Pans the view with the UI axes, as a player at the keys would, until the object shows well on screen.</summary>
    public static void PanTo(GameObject target)
    {
        for (int i = 0; i < 100; i++)
        {
            var place = Camera.main.WorldToScreenPoint(target.transform.position);
            int x = place.x < 200 ? -1 : place.x > Screen.width - 200 ? 1 : 0, y = place.y < 200 ? -1 : place.y > Screen.height - 200 ? 1 : 0;
            if (x == 0 && y == 0) break;
            Type($"action UIHorizontal {x}", $"action UIVertical {y}", "step 0.1");
        }
        Type("action UIHorizontal 0", "action UIVertical 0", "step 0.5");
    }

    /// <summary>Types the lines into the start, one command each, as a player at its prompt would; returns what they printed.</summary>
    public static string Type(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Host.Commands.Run(line, output);
        return output.ToString();
    }

    /// <summary>The save of a returning player: the tutorial played (and the meta tree's hints seen) and the intro cutscene seen.</summary>
    public static void ReturningPlayer()
    {
        ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(TutorialManager.SaveKey, 1);
        ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(TutorialManager.SpecSaveKey, 1);
        ZENRIVAN.SaveX.SaveFactory.CryptedSaveFile.SetInt("introCutscenePlayed", 1);
    }

    /// <summary>A returning player's new run of that seed, from the menu to the base of the Game scene.</summary>
    public static void StartRun(int seed)
    {
        Fresh();
        ReturningPlayer();
        Load(Host.Scenes.MainMenu);
        UnityEngine.Random.InitState(seed);
        Type("press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2");
        Assert.Equal(Host.Scenes.Game, SceneManager.GetActiveScene().name);
    }

    /// <summary>At the base: Start and the first mission card; steps until the truck has driven the team onto the map.</summary>
    public static RAGameManager StartDay()
    {
        Type("press Canvas/Base/Start", "step 1", "press Canvas/Missions/Cards/MissionCard(Clone)");
        var game = RAGameManager.FindInstance();
        for (int i = 0; i < 30 && !game.WaveInfo.IsWaveRunning; i++) Type("step 0.5");
        Assert.True(game.WaveInfo.IsWaveRunning);
        Type("step 3"); // the truck drives in and unloads the team
        return game;
    }

    /// <summary>The program started again on a returning player's save whose run was saved, that run as the game would have
    /// saved it on a later day (<paramref name="later"/> sets its threat, food...), continued from the menu.</summary>
    public static void ContinueSavedRun(Action<RunState> later)
    {
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        var run = save.Load<RunState>("runState");
        later(run);
        save.Save("runState", run);
        ZENRIVAN.SaveX.SaveFactory.SaveFile.Save();
        Restart();
        Load(Host.Scenes.MainMenu);
        Type("press Canvas/Continue", "step 2");
        Assert.Equal(Host.Scenes.Game, SceneManager.GetActiveScene().name);
    }

    /// <summary>Holds the left mouse button over the world position for these seconds (or until <paramref name="done"/>), the
    /// pointer kept on it as the camera follows (the squad walks to the point), then lets go: the squad regroups there.</summary>
    public static void HoldMouseOver(Vector3 position, float seconds, Func<bool> done = null)
    {
        for (float held = 0f; held < seconds && !(done?.Invoke() ?? false); held += 0.5f)
        {
            var screen = Camera.main.WorldToScreenPoint(position);
            Type(FormattableString.Invariant($"mouse {screen.x} {screen.y}"), held == 0f ? "key Mouse0 down" : "", "step 0.5");
        }
        Type("key Mouse0 up");
    }

    /// <summary>On the map: plays until the back-to-truck button is ready, presses it and leads the team to the truck until it
    /// has boarded and the day is won.</summary>
    public static void BackToTruck(string path = "Canvas/BackToTruckButton")
    {
        var button = Find(path);
        for (int i = 0; i < 90 && !(button.activeInHierarchy && button.GetComponent<CanvasGroup>().interactable); i++) Type("step 1");
        Type("press " + path, "step 3.5"); // the engine starts
        var game = RAGameManager.FindInstance();
        HoldMouseOver(UnityEngine.Object.FindObjectOfType<SurvivorTruck>().GetComponentInChildren<BaseCharacterTarget>().Position, 10f,
            () => !game.WaveInfo.IsWaveRunning);
        Assert.False(game.WaveInfo.IsWaveRunning);
    }

    /// <summary>On the map: clicks the first house until a survivor has looted it, leads the team back to the truck and
    /// steps until the base has fed it; whether it was fed.</summary>
    public static bool LootAHouseAndDriveBack()
    {
        var house = UnityEngine.Object.FindObjectsOfType<LootableHouse>().First();
        var screen = Camera.main.WorldToScreenPoint(house.transform.position);
        Type(FormattableString.Invariant($"mouse {screen.x} {screen.y}"), "key Mouse0");
        for (int i = 0; i < 30 && !house.WasLootet; i++) Type("step 0.5");
        BackToTruck();
        bool fed = false;
        UnityEngine.Object.FindObjectOfType<FoodResourceEffect>().OnFoodDistributed += _ => fed = true;
        for (int i = 0; i < 30 && !fed; i++) Type("step 0.5");
        return fed;
    }
}
