/// <summary>
/// Holds the one static RunRatingStats that all categories use, created on first access.
/// ResetInstance discards every count, and InjectInstance swaps in a given store.
/// </summary>
public class RunRatingStatsFactory
{
    private static RunRatingStats _instance;

    public static RunRatingStats Instance
    {
        get { return _instance ?? (_instance = new RunRatingStats()); }
    }

    public static void ResetInstance()
    {
        _instance = new RunRatingStats();
    }

    public static void InjectInstance(RunRatingStats ratingStats)
    {
        _instance = ratingStats;
    }
}
