/*
 * Unlocks on a won run when the runRater final score reaches pointsNeeded and the daily-mode state
 * equals useDailyMode. For example, with pointsNeeded 500, a score of 500 counts but 499 does not.
 */
using UnityEngine;

public sealed class WinRunWithPointsAchievement : AbstractWinRunAchievement {
    [SerializeField] private RunRater runRater;
    [SerializeField] private int pointsNeeded;
    [SerializeField] private bool useDailyMode;

    protected override bool unlockableInDailyMode => useDailyMode;

    protected override void Initialize() {
    }

    protected override void GameFinished(bool win) {
        base.GameFinished(win);
        bool dailyModeActive = GameObjectSingleton<DailyModeController>.Instance.Active;
        if (win && dailyModeActive == useDailyMode && runRater.FinalScore >= pointsNeeded) {
            SuccessfulRun();
        }
    }
}
