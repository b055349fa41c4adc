/*
 * Tracks the wave number as a fraction of the day to reach and checks it each time a wave starts.
 * Completion needs the ratio to equal exactly 1, e.g. wave 5 with dayToReach 5. Until startImpl
 * has found the game manager, progress reads 0.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RA/Objectives/Reach Day Objective")]
public class ReachDayObjectiveDefinition : AbstractObjectiveDefinition
{
    [SerializeField]
    private int dayToReach;

    protected override string formatDescription(string input)
    {
        input = input.Replace("{{dayToReach}}", dayToReach.ToString());

        return input;
    }

    public override float TrackedProgress
    {
        get
        {
            if (gameManager == null) return 0f;
            return (float) gameManager.WaveInfo.WaveNumber / (float) dayToReach;
        }
    }

    private RAGameManager gameManager;

    protected override void cleanUpImpl()
    {
        if (gameManager != null)
        {
            gameManager.WaveStarted -= OnWaveStarted;
        }
    }

    private void OnWaveStarted(int obj)
    {
        // Once completed, later wave starts neither complete the objective again nor notify.
        if (Completed) return;

        // Exact equality: a ratio above 1, such as wave 6 of 5, does not trigger completion here.
        if (TrackedProgress == 1)
            InjectCompleted();

        notifiyAboutProgress();
    }

    protected override void startImpl()
    {
        gameManager = RAGameManager.FindInstance();
        gameManager.WaveStarted += OnWaveStarted;
    }
}
