// Jobs J40–J48: progress kept between runs.
using System.IO;
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class ProgressTests
{
    [Fact]
    public void J40_SaveAndLoad()
    {
        World.Fresh();
        SaveFactory.SaveFile.SetInt("plain", 7);
        SaveFactory.CryptedSaveFile.SetString("secret", "treasure");
        SaveFactory.SaveFile.Save();
        SaveFactory.SaveFile.Save();

        var path = Path.Combine(World.DataPath, "ddsave");
        var onDisk = File.ReadAllText(path);
        Assert.StartsWith("--c|--", onDisk);
        Assert.DoesNotContain("treasure", onDisk);
        Assert.True(File.Exists(path + ".back"));

        World.Restart();
        Assert.Equal(7, SaveFactory.SaveFile.GetInt("plain"));
        Assert.Equal("treasure", SaveFactory.CryptedSaveFile.GetString("secret"));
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
