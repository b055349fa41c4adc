/*
 * Unlocks on a won run whose daily-mode state matches useDailyMode. The same flag also tells the
 * base whether unlocking is allowed in daily mode.
 */
using UnityEngine;

public class WinFinalWaveAchievement : AbstractWinRunAchievement {
    [SerializeField] private bool useDailyMode;
    
    protected override bool unlockableInDailyMode => useDailyMode;

    protected override void Initialize() {
    }

    protected override void GameFinished(bool win) {
        base.GameFinished(win);
        bool dailyModeActive = GameObjectSingleton<DailyModeController>.Instance.Active;
        if (win && dailyModeActive == useDailyMode) {
            SuccessfulRun();
        }
    }
}
