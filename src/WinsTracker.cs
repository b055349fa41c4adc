/*
 * Singleton that keeps total wins, the current win streak and the best streak in the encrypted
 * save file, reading or writing the file on every property access. A win raises the total and the
 * streak and lifts the best streak when it is beaten; ending a streak sets it to zero. Each method
 * saves once after its changes.
 */
using ZENRIVAN.SaveX;
using UnityEngine;

public class WinsTracker : GameObjectSingleton<WinsTracker>
{
	public int TotalGamesWon
	{
		get
		{
			return SaveFactory.CryptedSaveFile.GetInt(this.totalWinsKey, 0);
		}
		private set
		{
			SaveFactory.CryptedSaveFile.SetInt(this.totalWinsKey, value);
		}
	}

	public int CurrentWonGamesStreak
	{
		get
		{
			return SaveFactory.CryptedSaveFile.GetInt(this.streakWinsKey, 0);
		}
		private set
		{
			SaveFactory.CryptedSaveFile.SetInt(this.streakWinsKey, value);
		}
	}

	public int HighestWonGamesStreak
	{
		get
		{
			return SaveFactory.CryptedSaveFile.GetInt(this.maxStreakWinsKey, 0);
		}
		private set
		{
			SaveFactory.CryptedSaveFile.SetInt(this.maxStreakWinsKey, value);
		}
	}

	public void RegisterGameWin()
	{
		// Each increment is a read followed by a write to the save file; missing keys read as 0.
		this.TotalGamesWon++;
		this.CurrentWonGamesStreak++;
		// Example: with best 3 and streak 3, a win makes the streak 4 and the best 4.
		if (this.CurrentWonGamesStreak > this.HighestWonGamesStreak)
		{
			this.HighestWonGamesStreak = this.CurrentWonGamesStreak;
		}
		SaveFactory.CryptedSaveFile.Save();
	}

	public void EndWinStreak()
	{
		this.CurrentWonGamesStreak = 0;
		SaveFactory.CryptedSaveFile.Save();
	}

	private readonly string totalWinsKey = "totalWins";

	private readonly string streakWinsKey = "currentStreakWins";

	private readonly string maxStreakWinsKey = "highestStreakWins";
}
