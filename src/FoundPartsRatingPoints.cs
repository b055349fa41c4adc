/*
 * At every WaveWonBegin, adds the current temporary parts balance to a stored total, then scores
 * whole intervals of that total.
 */
using UnityEngine;

public class FoundPartsRatingPoints : AbstractRunRatingPoints
{
    [SerializeField]
    private int interval;
    [SerializeField]
    private int perIntervalPoints;
    private RAGameManager gameManager;

    public override int Value
    {
        get { return Count * perIntervalPoints; }
    }

    public override int Count
    {
        // Integer division: 23 parts with interval 10 give a Count of 2, worth 2 ×
        // perIntervalPoints.
        get { return foundParts/interval; }
    }

    private int foundParts
    {
        get { return RunRatingStatsFactory.Instance.LoadStat("found_parts"); }
    }

    public override void StartTracking()
    {
        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.WaveWonBegin += OnWaveWonBegin;
        }
    }

    private void OnWaveWonBegin(int i)
    {
        // The balance is cast to int, which drops any fraction, and each win adds to the total
        // rather than replacing it.
        RunRatingStatsFactory.Instance.SaveStat("found_parts", foundParts + (int)GameBalance.Instance.TemporaryBalance.Parts);
    }

    public override void StopTracking()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= OnWaveWonBegin;
        }
    }
}
