/*
 * Unlocks on a won run only when exactly targetSurvivors team members are alive; having more or
 * fewer both fail.
 */
using UnityEngine;

public class WinRunWithSurvivorsAlive : AbstractWinRunAchievement {
    [SerializeField] private int targetSurvivors;

    protected override void Initialize() {
    }
    protected override void GameFinished(bool win) {
        base.GameFinished(win);
        if (win && GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam.Length == targetSurvivors) {
            SuccessfulRun();
        }
    }
}
