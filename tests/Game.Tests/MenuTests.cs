// Jobs J01, J02 and J06: boot to the main menu, start a new run, leave, quit and pause.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class MenuTests
{
    static List<string> Errors()
    {
        var errors = new List<string>();
        Debug.MessageLogged += (type, message) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(message); };
        return errors;
    }

    [Fact]
    public void J01_BootToMainMenu()
    {
        World.Fresh();
        var errors = Errors();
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
}
