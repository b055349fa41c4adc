/*
 * Unlocks on a won run when the ratable's count is at least the current wave number. For example,
 * at wave 7 a count of 7 or more qualifies.
 */
using UnityEngine;

public class WinWithRatableEveryDay : AbstractWinRunAchievement {
    [SerializeField] private AbstractRunRatingPoints ratable;

    protected override void Initialize() {
    }
    protected override void GameFinished(bool win) {
        base.GameFinished(win);
        if (win) {
            int waveNumber = RAGameManager.FindInstance().WaveInfo.WaveNumber;
            Debug.Log("wave: "+waveNumber+" ratable count: "+ratable.Count);
            if (ratable.Count >= waveNumber) {
                SuccessfulRun();
            }
        }
    }
}
