/*
 * Counts the wins after which every current objective was complete, and pays a fixed amount per
 * such day. At each WaveWonBegin the objective system is checked and the stored count rises by
 * one. The tally lives in the shared run stats, so it outlasts StopTracking. StartTracking must
 * run before a wave is won, since it caches the mission system and hooks the event.
 */
using System.Linq;
using UnityEngine;

public class CompletedAllObjectivesRunRating : AbstractRunRatingPoints
{
    [SerializeField]
    private int pointsPerCompletedDay;

    private MissionBasedObjectiveSysten missionSystem;
    private RAGameManager gameManager;

    private const string fullPersistencyId = "completedAllObjectivesPerDay";

    public override int Value
    {
        get { return Count * pointsPerCompletedDay; }
    }

    public override int Count
    {
        get
        {
            if (!GameObjectSingleton<TutorialManager>.Instance.Active)
            {
                return RunRatingStatsFactory.Instance.LoadStat(fullPersistencyId, 0);
            }
            return 0;

        }
    }

    public override void StartTracking()
    {
        missionSystem = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MissionBasedObjectiveSysten>();
        gameManager = RAGameManager.FindInstance();

        gameManager.WaveWonBegin += OnWaveWonBegin;
    }

    private void OnWaveWonBegin(int obj)
    {
        // All is true for an empty list, so a win with no current objectives also counts.
        if (missionSystem.CurrentObjectives.All(o => o.Completed))
        {
            RunRatingStatsFactory.Instance.SaveStat(fullPersistencyId, Count + 1);
        }
    }

    public override void StopTracking()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= OnWaveWonBegin;
        }
    }
}
