/*
 * Pays a fixed amount once the tutorial is completed without skipping. A skipped tutorial leaves
 * the stat unset.
 */
using UnityEngine;

public class TutorialCompleteRatable : AbstractRunRatingPoints
{
    [SerializeField]
    private int pointsForComplete;

    private TutorialManager tutorialManager;

    public override int Value
    {
        get
        {
            var isComplete = RunRatingStatsFactory.Instance.LoadStat("tutorial_complete", 0);
            return isComplete != 1 ? 0 : pointsForComplete;
        }
    }

    public override int Count
    {
        get
        {
            // Count is derived from Value, so with pointsForComplete at 0 it stays 0 even after
            // completion.
            bool isWon = Value != 0;
            return isWon ? 1 : 0;
        }
    }

    public override void StartTracking()
    {
        tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
        tutorialManager.OnTutorialComplete += OnTutorialComplete;
    }

    private void OnTutorialComplete(bool skipped)
    {
        if (!skipped)
        {
            // Stored as 1 in the shared stats, so later calls only rewrite the same value.
            RunRatingStatsFactory.Instance.SaveStat("tutorial_complete",  1);
        }
    }

    public override void StopTracking()
    {
        if (tutorialManager != null)
        {
            tutorialManager.OnTutorialComplete -= OnTutorialComplete;
        }
    }
}
