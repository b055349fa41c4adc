// Test helper: a fresh engine session for each test, with its own save folder, the host's scene builders, and the
// game's cached save files forgotten (as after a restart of the program).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class World
{
    public static string DataPath { get; private set; }

    public static void Fresh()
    {
        EngineLoop.Reset();
        Rewired.HostInput.Reset();
        DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = DataPath;
        Restart();
        RunStateFactory.ResetInstance();
        Host.Scenes.RegisterAll();
    }

    /// <summary>Forgets the save files the game holds in memory, as a new run of the program would.</summary>
    public static void Restart()
    {
        foreach (var name in new[] { "_saveFile", "_cryptedSaveFile" })
            typeof(ZENRIVAN.SaveX.SaveFactory).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineLoop.Step(1f / 60f);
    }

    public static GameObject Find(string path) => Host.Commands.Find(path);
}
