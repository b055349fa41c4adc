/*
 * Counts night difficulty increases survived outside the tutorial and pays per interval of them,
 * fractions included. StartTracking caches both the tutorial manager and the game manager. The
 * tally is a shared stat that outlives tracking.
 */
using UnityEngine;

public class NightSurvivalRating : AbstractRunRatingPoints
{
    [SerializeField]
    private int ratingInterval;
    [SerializeField]
    private float pointsPerInterval;

    private RAGameManager gm;

    private TutorialManager tutorial;

    public override int Value
    {
        // Example: 5 ticks, interval 3 and 10 points give 16.67, which rounds to 17.
        get { return Mathf.RoundToInt( ((float)Count/(float)ratingInterval)*pointsPerInterval); }
    }

    public override int Count
    {
        get { return RunRatingStatsFactory.Instance.LoadStat("SurvivedNightTicks"); }
    }

    public override void StartTracking()
    {
        tutorial = GameObjectSingleton<TutorialManager>.Instance;
        gm = RAGameManager.FindInstance();
        if (gm != null)
        {
            gm.NightDifficultyIncrease += OnTickSurvived;
        }
    }

    private void OnTickSurvived()
    {
        if (!tutorial.Active)
        {
            RunRatingStatsFactory.Instance.SaveStat("SurvivedNightTicks", Count + 1);
        }
    }

    public override void StopTracking()
    {
        if (gm != null)
        {
            gm.NightDifficultyIncrease -= OnTickSurvived;
        }
    }
}
