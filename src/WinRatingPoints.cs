/*
 * Pays a fixed amount when the run is won. At each WaveWonBegin the stored flag is set to 1 if the
 * FinalWaveController reports the final wave won, and to 0 otherwise. Every win rewrites the flag,
 * so the last one decides.
 */
using UnityEngine;

public class WinRatingPoints : AbstractRunRatingPoints
{
    private FinalWaveController finalWaveController;

    private RAGameManager gameManager;
    [SerializeField]
    private int pointsForWin;

    public override int Value
    {
        get
        {
            int won = RunRatingStatsFactory.Instance.LoadStat("wave_won");
            if(won != 1) { return 0;}
            return pointsForWin;
        }
    }

    public override int Count
    {
        get
        {
            // Count is derived from Value, so it is 1 only when the run is won and pointsForWin is
            // nonzero. SurvivedDaysRatingPoints reads this Count.
            bool isWon = Value != 0;
            return isWon ? 1 : 0;
        }
    }

    public override void StartTracking()
    {
        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.WaveWonBegin += OnWaveWonBegin;
        }

        finalWaveController = FindObjectOfType<FinalWaveController>();
    }

    private void OnWaveWonBegin(int i)
    {
        RunRatingStatsFactory.Instance.SaveStat("wave_won", finalWaveController.IsFinaLWaveWon() ? 1 : 0);
    }

    public override void StopTracking()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= OnWaveWonBegin;
        }
    }
}
