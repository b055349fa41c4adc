/*
 * Keeps two stats through Chill: "Chilled" counts the calls and "HiddenChilled" sums the amounts
 * passed. Only the summed amount is scored, while Count shows the number of calls.
 */
using UnityEngine;

public class ChillRating : AbstractRunRatingPoints
{
    [SerializeField]
    private int ratingInterval;
    [SerializeField]
    private float pointsPerInterval;

    private RAGameManager gm;

    public override int Value
    {
        // Float division keeps partial intervals: 250 hidden, interval 100 and 10 points per
        // interval give 2.5 × 10 = 25.
        get { return Mathf.RoundToInt(((float) hiddenCount/ratingInterval)*pointsPerInterval); }
    }

    private int hiddenCount
    {
        get { return RunRatingStatsFactory.Instance.LoadStat("HiddenChilled"); }
    }

    public override int Count
    {
        get { return RunRatingStatsFactory.Instance.LoadStat("Chilled"); }
    }

    public override void StartTracking()
    {

    }

    public void Chill(int chillamount)
    {
        RunRatingStatsFactory.Instance.SaveStat("Chilled", Count + 1);
        RunRatingStatsFactory.Instance.SaveStat("HiddenChilled", hiddenCount + chillamount);
    }

    public override void StopTracking()
    {
    }
}
