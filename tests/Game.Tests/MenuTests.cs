// Jobs J01, J02 and J06: boot to the main menu, start a new run (difficulty and specialization), leave, quit and pause.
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
        Assert.DoesNotContain("Continue", World.Type("show Canvas"));

        // A run started and its first day prepared (which saves it); on the next boot Continue is offered.
        World.StartRun(1);
        World.Type("press Canvas/Base/Start", "step 1");
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        Assert.Contains("Continue [button]", World.Type("show Canvas"));
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }

    [Fact]
    public void J02_StartNewRun()
    {
        World.Fresh();
        var errors = MenuTestsErrors.Collect();
        World.ReturningPlayer();
        ((ES3SaveFile)SaveFactory.SaveFile).ES.Save("runSpecializationProgress_standard", new Leveling(14, 0)); // hard and every run modifier open
        SaveFactory.CryptedSaveFile.SetInt("totalWins", 1); // a run won: chaos is open
        World.Load(Host.Scenes.MainMenu);

        // Hard and chaos: the meta tree shows chaos's initial and unlockable; the run starts with chaos's initial power, the
        // dice, in the first power slot (chaos has no item); it is saved as its first day is prepared, and continued keeps it.
        World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Difficulty/Panel/Hard", "step 0.5", "press Canvas/Meta Tree/Toggles/Path(Clone)#2", "step 0.5");
        Assert.Equal(2, World.Find("Canvas/Meta Tree/Scroll/Viewport/Content").transform.childCount);
        World.Type("press Canvas/Meta Tree/confirmButton", "step 2");
        AssertRun("hard", "chaos");
        Assert.Equal(("POWERS/DICE", null), FirstSlots());
        World.Type("press Canvas/Base/Start", "step 1");
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        World.Type("press Canvas/Continue", "step 2");
        AssertRun("hard", "chaos");
        Assert.Equal(("POWERS/DICE", null), FirstSlots());
        Assert.Single(Host.Scenes.PowerInventory.EquipablesInInventory);

        // Back to the menu; normal and standard, whose run starts with its initials, the airstrike and the medkit, in the first slots.
        World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 2");
        World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Difficulty/Panel/Normal", "step 0.5", "press Canvas/Meta Tree/Toggles/Path(Clone)", "step 0.5");
        Assert.Equal(15, World.Find("Canvas/Meta Tree/Scroll/Viewport/Content").transform.childCount); // its initials, heal, medkit+, 11 run modifiers
        World.Type("press Canvas/Meta Tree/confirmButton", "step 2");
        AssertRun("normal", "standard");
        Assert.Equal(("POWERS/AIRSTRIKE", "ITEMS/MEDKIT"), FirstSlots());

        // Its run modifiers, all open at its level, act on the run: one survivor, with 10 less maximum health than a leader's
        // 210; a weapon's repair 5 parts dearer; the airstrike's energy 1.5 times its price; the merchant's and vending
        // machines' offers drawn reduced; half the chance of an airdrop's crate; one more kind of zombie a threat level (two); two
        // mission cards. On the map the houses take 1.5 times their 2 seconds to search and the zombies come a level higher.
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        Assert.Equal(200, Assert.Single(team).Character.Stats.MaxHealth);
        Assert.Equal(15f, ((InventoryWeapon)Assert.Single(Host.Scenes.WeaponInventory.EquipablesInInventory)).RepairCost);
        Assert.Equal(15, GameObject.Find("Basic").GetComponentInChildren<Usable>(true).RequiredAmountOfTokens);
        Assert.True(Host.Scenes.MerchantStock.DrawReduced);
        Assert.Equal(0.5f, Object.FindObjectOfType<LootCrateSpawner>().SpawnChance);
        Assert.Equal(2, Object.FindObjectOfType<AvailableZombieManager>().AmountForIterations);
        World.StartDay();
        Assert.Equal(2, World.Find("Canvas/Missions/Cards").transform.childCount);
        Assert.All(Object.FindObjectsOfType<LootableHouse>(), h => Assert.Equal(3f, h.TimeNeeded));
        StupidEnemy[] zombies = null;
        for (int i = 0; i < 20 && (zombies = Object.FindObjectsOfType<StupidEnemy>()).Length == 0; i++) World.Type("step 0.5");
        World.Type("step 0.5"); // the level is raised a quarter second after the spawn
        Assert.All(zombies, z => Assert.Equal(2, z.Level));
        Assert.NotEmpty(zombies);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }

    /// <summary>The names the info bubbles show for the first power slot and the first item slot, each pointed at (null: empty).</summary>
    public static (string power, string item) FirstSlots()
    {
        const string ui = "BaseUI/Canvas/";
        string Name(string slot, string bubble)
        {
            var shown = World.Type($"hover {ui}{slot}", "step 0.5", $"show {ui}{bubble}/nameField");
            var name = System.Text.RegularExpressions.Regex.Match(shown, "nameField \"(.*)\"");
            return name.Success && !name.Groups[1].Value.StartsWith("INTERFACE/NO_") ? name.Groups[1].Value : null;
        }
        return (Name("SpecialPowerSlotsPanel/content/PowerSlotPortrait(Clone)", "SpecialPowerInfoBubble"),
            Name("BaseSlotsPanel/content/BaseSlot(Clone)", "BaseItemInfoBubble"));
    }

    static void AssertRun(string difficulty, string specialization)
    {
        Assert.Equal(Host.Scenes.Game, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(difficulty, GameObjectSingleton<DifficultySelectionState>.Instance.CurrentDifficulty.DifficultyId);
        Assert.Equal(difficulty, RunStateFactory.Instance.DifficultyId);
        Assert.Equal(specialization, GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.SpecializationId);
    }

    [Fact]
    public void LockedChoicesAreSkippedOrRefused()
    {
        // A returning player at level 1 who has won nothing: no difficulty panel, chaos's toggle locked.
        World.Fresh();
        World.ReturningPlayer();
        World.Load(Host.Scenes.MainMenu);
        World.Type("press Canvas/New Run", "step 0.5");
        Assert.False(World.Find("Canvas/Difficulty/Panel").activeSelf);
        World.Type("press Canvas/Meta Tree/Toggles/Path(Clone)#2", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2");
        Assert.Equal("normal", RunStateFactory.Instance.DifficultyId);
        Assert.Equal("standard", GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.SpecializationId);
    }

    [Fact]
    public void J06_LeaveQuitAndPause()
    {
        World.StartRun(1);
        var errors = MenuTestsErrors.Collect();
        var game = World.StartDay();

        // The pause menu stops the day's time and lets it run on; its settings and help pages open over it.
        World.Type("action Menu");
        var left = game.DayProgress.Progress;
        World.Type("step 2");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(left, game.DayProgress.Progress);
        Assert.Contains("[button]", World.Type("show Canvas/Pause Menu/Panel/Resume"));
        World.Type("press Canvas/Pause Menu/Panel/Help", "step 0.5");
        Assert.Equal(3, World.Find("Canvas/Help Pages/Scale/Content").transform.childCount);
        World.Type("press Canvas/Help Pages/Close", "step 0.5", "press Canvas/Pause Menu/Panel/Resume", "step 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(left, game.DayProgress.Progress);

        // The temporary pause of the day; the speed toggles.
        World.Type("action TempPause", "step 0.5");
        Assert.Equal(0f, Time.timeScale);
        World.Type("action TempPause", "press Canvas/Speed/4x");
        Assert.Equal(4f, Time.timeScale);
        World.Type("press Canvas/Speed/1x");
        Assert.Equal(1f, Time.timeScale);

        // Back to the menu from the HUD's pause button; from the next run's pause menu, quit.
        World.Type("press Canvas/Pause/Button", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 2");
        Assert.Equal(Host.Scenes.MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
        World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2", "action Menu", "step 0.5");
        World.Type("press Canvas/Pause Menu/Panel/Quit");
        Assert.True(EngineLoop.QuitRequested);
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
