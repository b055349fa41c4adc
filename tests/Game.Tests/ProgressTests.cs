// Jobs J40, J45: progress kept between runs — the save (and its backup), leaderboards and the win streak.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class ProgressTests
{
    [Fact]
    public void J40_SaveAndLoad()
    {
        // A returning player's run saved with 140 parts and a piece of the map found: at the base the second item and power
        // slots are bought (10 parts left: the leader's boost of a new run's rifle stays out); the first holds the airstrike,
        // with its two uses shown (its energy and a refill). The event day the piece offers is played, which saves the run:
        // encrypted, with a backup.
        World.StartRun(5);
        World.Type("mouse 0 0");
        World.ContinueSavedRun(run => { run.Parts = 140; run.FoundMapPieces = 1; run.HasEventChoice = true; });
        const string ui = "BaseUI/Canvas/", item = ui + "BaseSlotsPanel/content/BaseSlot(Clone)", power = ui + "SpecialPowerSlotsPanel/content/PowerSlotPortrait(Clone)";
        foreach (var press in new[] { item + "#2", "Popup/Confirm", power + "#2", "Popup/Confirm" })
            World.Type($"hover {press}", "step 0.3", $"press {press}", "step 0.5");
        Assert.Contains("Text \"x2\"", World.Type($"show {power}/Refreshes"));
        World.Type("press Canvas/Base/Start", "step 1", "press Canvas/Missions/Cards/MissionCard(Clone)", "step 8");
        var path = Path.Combine(World.DataPath, "ddsave");
        Assert.StartsWith("--c|--", File.ReadAllText(path));
        Assert.True(File.Exists(path + ".back"));

        // The program starts again: in the menu's encyclopedia a skin code is entered. It starts once more: the skin is
        // there, and the run continued holds its team's weapons, its item and power slots with the medkit and the airstrike
        // (still two uses), and the day summary its day.
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        const string book = "Canvas/Encyclopedia Holder/";
        World.Type("press Canvas/Encyclopedia Button", "step 1", $"press {book}Encyclopedia/SubPages/Next", "step 0.5",
            $"press {book}Encyclopedia/leftPage/Add Skin Code(Clone)", "step 0.5", $"type {book}Code Entry/Panel/Input = brains", $"press {book}Code Entry/Panel/Confirm", "step 1");
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        Assert.Equal(new[] { "ghost" }, Host.Scenes.SkinUnlocks.UnlockedSkinIds);
        World.Type("press Canvas/Continue", "step 2");
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        Assert.Equal(2, team.Length);
        Assert.All(team, s => Assert.NotNull(s.Character.Stats.WeaponItemSlot));
        Assert.Equal(2, Host.Scenes.WeaponInventory.EquipablesInInventory.Count());
        Assert.Equal(new[] { "medkit", null }, Host.Scenes.BaseItemSlots.Slots.Where(s => s.IsUnlocked).Select(s => s.EquippedContent?.Id));
        var slots = Object.FindObjectOfType<SpecialPowerSlotManager>();
        Assert.Equal(new[] { "airstrike", null }, slots.Slots.Where(s => s.IsUnlocked).Select(s => s.EquippedContent?.Id));
        Assert.Contains("Text \"x2\"", World.Type($"show {power}/Refreshes"));
        World.Type("press Day Summary Button", "step 1");
        Assert.Contains("DAY 1", World.Type("show Day Summary Holder/Day Summary/Scroll/Content/Day(Clone)/Day"));
    }

    [Fact]
    public void CorruptSaveFallsBackToItsBackup()
    {
        World.Fresh();
        SaveFactory.SaveFile.SetInt("day", 3);
        SaveFactory.SaveFile.Save();
        SaveFactory.SaveFile.SetInt("day", 4);
        SaveFactory.SaveFile.Save();
        var path = Path.Combine(World.DataPath, "ddsave");
        File.WriteAllText(path, "--c|--not a save");

        World.Restart();
        Assert.Equal(3, SaveFactory.SaveFile.GetInt("day"));
    }

    [Fact]
    public void J45_LeaderboardsAndWinStreak()
    {
        // A returning player with two runs won in a row (the wins tracker saved them as a run won tells it) starts a new run
        // (saved as it starts); the program starts again.
        World.StartRun(4);
        for (int won = 0; won < 2; won++) GameObjectSingleton<WinsTracker>.Instance.RegisterGameWin();
        World.Type("step 1");
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        Assert.Contains(": 2\"", World.Type("show Canvas/Continue/Win Streak"));
        Assert.Contains("Streak Warning", World.Type("show Canvas/New Run")); // a new run would end the streak

        // The run continued is lost: the streak ends; the rating's highscores button shows the score on the run's board.
        World.Type("press Canvas/Continue", "step 2");
        var game = World.StartDay();
        World.Type("mouse 0 0", "action AttackPosition down");
        for (int i = 0; i < 60 && game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        World.Type("action AttackPosition up", "step 8");
        var score = World.Find("Canvas/RatingPanel/content/FinalScore/scoreTextField").GetComponent<TMPro.TextMeshProUGUI>().text;
        var shown = World.Type("press Canvas/RatingPanel/content/highscoresButton", "step 1", "show Canvas/Board");
        var own = System.Text.RegularExpressions.Regex.Match(shown, "Own Score\\(Clone\\)\n.*\n\\s*Value \"(\\d+)\"");
        Assert.True(own.Success && int.Parse(own.Groups[1].Value) >= int.Parse(score), shown); // the best score the platform holds

        // Back in the menu: no streak on show; the win streaks' board holds the best streak, 2.
        World.Type("press Canvas/EndGamePanel/BackToMenuButton", "step 3", "press Canvas/Win Streaks Button", "step 1");
        Assert.False(World.Find("Canvas/Continue").activeSelf);
        Assert.Equal(0, GameObjectSingleton<WinsTracker>.Instance.CurrentWonGamesStreak);
        shown = World.Type("show Canvas/Win Streaks/Board");
        Assert.DoesNotContain("hidden", shown);
        Assert.Contains("Value \"2\"", shown);
    }
}
