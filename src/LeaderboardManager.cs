/*
 * Submits scores to the social platform's leaderboards. A finished game submits wrapped in start
 * and finish events, each won wave submits, and in daily mode each wave start submits too.
 * SubmitHighscore picks the board by mode: nothing in the tutorial, the day's board in daily mode
 * within its deadline, and otherwise the challenge path or main board plus the win-streak board.
 */
using System;
using ZENRIVAN.Social;
using UnityEngine;

public class LeaderboardManager : MonoBehaviour
{
    public static bool    dailyLeaderboardAvailable => DailyModeController.Instance.CurrentDailyModeInformation != null;
    /// <summary>
    /// Ends in the current daily mode's started value; with no daily information, the id ends right
    /// after the colon.
    /// </summary>
    public static string dailyLeaderboard           => "games.zaltavik.deadlydays.daily:" + DailyModeController.Instance.CurrentDailyModeInformation?.started;
    public static string  leaderboardId              => "games.zaltavik.deadlydays.leadReboot";
    public static string  winStreakLeaderboard       => "games.zaltavik.deadlydays.winstreak";
    public static string  challengePathLeaderboard   => "games.zaltavik.deadlydays.challengepath";

    /// <summary>
    /// Builds the daily board id for any date, using the same prefix as dailyLeaderboard.
    /// </summary>
    public static string dailyLeaderboardFor(DateTime date)
    {
        string dateString = DailyModeInformation.GenerateFullDateString(date);
                
        return  "games.zaltavik.deadlydays.daily:"  +dateString;
    }

    private RAGameManager gameManager;
    [SerializeField] private RunRater runRater;

    public event Action<bool> FinishedSubmittingHighscore;
    public event Action StartedSubmittinHighscore;
    
    private void Start()
    {
        gameManager = RAGameManager.FindInstance();

        if (gameManager != null)
        {
            gameManager.GameFinished += OnGameOver;
            gameManager.WaveWon += OnWaveWon;
            gameManager.WaveStarted += OnWaveStarted;
        }

        var ps = SocialPlatformFactory.Instance;
    }

    

    private void OnWaveStarted(int obj)
    {
        if (DailyModeController.Instance.Active)
        {
            SubmitHighscore();
        }
    }

    private void OnWaveWon(int i)
    {
        SubmitHighscore();
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
            gameManager.WaveWon -= OnWaveWon;
            gameManager.GameFinished -= OnGameOver;
        }
    }

    private void OnGameOver(bool win) 
    {
        
        StartedSubmittinHighscore?.Invoke();
        // Only this path passes FinishedSubmittingHighscore as the callback; wave submissions
        // report without notifying listeners.
        SubmitHighscore(FinishedSubmittingHighscore);
    }

    public void SubmitHighscore(Action<bool> callback = null)
    {
        int score = runRater.FinalScore;
        var dailyMode = DailyModeController.Instance;

        // Tutorial runs never report but still call back with true, so anything waiting on the
        // callback is released.
        if (TutorialManager.Instance.Active)
        {
            callback?.Invoke(true);
            return;
        }

        var specialization = RunSpecializationSelection.Instance;
        bool isChaos = specialization.CurrentRunSpecialization is ChaosRunSpecialization;

        if (DailyModeController.Instance.Active)
        {
            if (dailyMode.CurrentDailyModeInformation == null)
            {
                callback?.Invoke(true);
                return;
            }
            
            // The deadline check is inclusive and uses UTC, so a submission exactly at
            // CompletionDeadline still counts.
            bool validTimestamp = DateTime.UtcNow <= dailyMode.CurrentDailyModeInformation.CompletionDeadline;
            
            if (DailyModeController.Instance.ScoreSubmissionAllowed && validTimestamp)
            {
                // Example: a daily score of 0 is reported as 1.
                SocialAccess.Instance.ReportScore(Mathf.Max(score, 1), dailyLeaderboard, callback);
            }
            else
            {
                callback?.Invoke(true);
            }
        }
        else
        {
            
            if (isChaos)
                SocialAccess.Instance.ReportScore(score, challengePathLeaderboard, callback);
            else 
                SocialAccess.Instance.ReportScore(score, leaderboardId, callback);

            int wonStreak = WinsTracker.Instance.HighestWonGamesStreak;
            // The streak is reported with no callback, so callback reflects only the score report
            // above.
            if (wonStreak > 0)
                SocialAccess.Instance.ReportScore(wonStreak, winStreakLeaderboard, null);
        }
    }
}
