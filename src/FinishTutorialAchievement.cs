/*
 * Unlocks when the tutorial ends. It listens for TutorialManager's completion event and, on
 * enable, also checks the static completion flag, which covers a tutorial finished before this
 * component subscribed.
 */
using UnityEngine;

public class FinishTutorialAchievement : AbstractAchievement
{
    private TutorialManager tutorialManager;
    private bool tutorialCompleted;

    protected override void OnEnable()
    {
        base.OnEnable();

        tutorialManager = GameObjectSingleton<TutorialManager>.Instance;
        tutorialManager.OnTutorialComplete += OnTutorialComplete;

        if (TutorialManager.IsTutorialComplete)
        {
            // The skipped flag is ignored by the handler, so a skipped tutorial unlocks too.
            OnTutorialComplete(false);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (tutorialManager != null)
        {
            tutorialManager.OnTutorialComplete -= OnTutorialComplete;
        }
    }

    private void OnTutorialComplete(bool skipped)
    {
        tutorialCompleted = true;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        if (tutorialCompleted)
        {
            Unlocked = true;
        }
    }
}
