/*
 * Pays per survived day, but only if the linked WinRatingPoints reports a win. Each WaveWon
 * overwrites the stored day with the wave index passed, so the last win sets the day count.
 */
using UnityEngine;

public class SurvivedDaysRatingPoints : AbstractRunRatingPoints
{
    private RAGameManager gameManager;
    [SerializeField]
    private WinRatingPoints iswon;

    private int reachedDay
    {
        get { return RunRatingStatsFactory.Instance.LoadStat("survived_days"); }
        set{ RunRatingStatsFactory.Instance.SaveStat("survived_days", value); }
    }

    [SerializeField]
    private int pointsPerDay = 100;

    public override int Value
    {
        // Example: day 12 at the default 100 per day gives 1200, and without a win it gives 0.
        get { return pointsPerDay * Count; }
    }

    public override int Count
    {
        get
        {
            if(iswon.Count < 1)
            {
                return 0;
            }
            return reachedDay;
        }
    }

    public override void StartTracking()
    {
        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.WaveWon += OnWaveWon;
        }
    }

    private void OnWaveWon(int i)
    {
        reachedDay = i;
    }

    public override void StopTracking()
    {
        if (gameManager != null)
        {
            gameManager.WaveWon -= OnWaveWon;
        }
    }
}
