// Jobs J40–J48: progress kept between runs.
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
        // A day played and won; back at the base the team is fed, which saves the run: encrypted, with a backup.
        World.StartRun(5);
        World.StartDay();
        World.BackToTruck();
        bool fed = false;
        Object.FindObjectOfType<FoodResourceEffect>().OnFoodDistributed += _ => fed = true;
        for (int i = 0; i < 30 && !fed; i++) World.Type("step 0.5");
        var path = Path.Combine(World.DataPath, "ddsave");
        Assert.StartsWith("--c|--", File.ReadAllText(path));
        Assert.True(File.Exists(path + ".back"));

        // The program starts again and the run is continued: the team holds its weapons, the day summary its first day.
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        World.Type("press Canvas/Continue", "step 2");
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        Assert.Equal(2, team.Length);
        Assert.All(team, s => Assert.NotNull(s.Character.Stats.WeaponItemSlot));
        Assert.Equal(2, Host.Scenes.WeaponInventory.EquipablesInInventory.Count());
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
    public void J45_WinStreak()
    {
        World.Fresh();
        var wins = GameObjectSingleton<WinsTracker>.Instance;
        wins.RegisterGameWin();
        wins.RegisterGameWin();
        wins.EndWinStreak();
        wins.RegisterGameWin();

        World.Restart();
        Assert.Equal(3, wins.TotalGamesWon);
        Assert.Equal(1, wins.CurrentWonGamesStreak);
        Assert.Equal(2, wins.HighestWonGamesStreak);
    }
}
