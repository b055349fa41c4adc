/*
 * Unlocks on a won run only if no character in the current run state has IsDead set.
 */
using System.Linq;

public class WinRunWithNoDeaths : AbstractWinRunAchievement {
    
    protected override void Initialize() {
    }
    protected override void GameFinished(bool win) {
        base.GameFinished(win);
        if (win) {
            if (!RunStateFactory.Instance.Characters.Any(c => c.Stats.IsDead)) {
                SuccessfulRun();
            }
        }
    }
}
