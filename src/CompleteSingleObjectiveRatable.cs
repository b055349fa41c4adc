/*
 * Pays a fixed amount per completed objective. At every WaveWonBegin and again at
 * BeginGameFinished, the number of objectives in the current list that are marked completed is
 * added to a stored total. The mission system and game manager are cached in StartTracking, which
 * must come first, and StopTracking removes both handlers.
 */
using System.Linq;
using UnityEngine;

public class CompleteSingleObjectiveRatable : AbstractRunRatingPoints
{
    [SerializeField]
    private int pointsPerObjective;

    private MissionBasedObjectiveSysten missionSystem;
    private RAGameManager gameManager;

    private const string fullPersistencyId = "completeSingleObjective";

    public override int Value
    {
        get { return Count * pointsPerObjective; }
    }

    public override int Count
    {
        get
        {
            // While the tutorial is active Count reports 0, so Value gives no points then.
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
        gameManager.BeginGameFinished += OnGameFinished;
    }

    private void OnGameFinished(bool obj)
    {
        AddCurrentlyCompletedObjectives();
    }

    private void OnWaveWonBegin(int obj)
    {
        AddCurrentlyCompletedObjectives();
    }

    private void AddCurrentlyCompletedObjectives()
    {
        // Example: three current objectives with two completed add 2 to the stored total.
        int completedCount = missionSystem.CurrentObjectives.Where(o => o.Completed).Count();
        RunRatingStatsFactory.Instance.SaveStat(fullPersistencyId, Count + completedCount);
    }

    public override void StopTracking()
    {
        if (gameManager != null)
        {
            gameManager.WaveWonBegin -= OnWaveWonBegin;
            gameManager.BeginGameFinished -= OnGameFinished;
        }
    }
}
