/*
 * Unlocks when zombieKillsNeeded kills land within timeFrame seconds of the first kill in a burst.
 */
using DG.Tweening;
using UnityEngine;

public class KillsInTimeframeAchievement : AbstractZombieKillAchievement
{
    [SerializeField]
    private int zombieKillsNeeded = 10;
    [SerializeField]
    private float timeFrame = 0.1f;

    private int currentKills;
    private bool timing;

    protected override void OnZombieKilled(IDamagable zombie, IDamageDealer dealer)
    {
        currentKills++;
        // The first kill opens a window, and later kills only add to the counter. Example: with
        // the defaults, ten kills must fall within 0.1 s of the first one. SetUpdate(false) keeps
        // the delay on scaled time.
        if (!timing)
        {
            timing = true;
            DOVirtual.DelayedCall(timeFrame, () =>
            {
                CheckForEnoughKills();
            }).SetUpdate(false);
        }
    }

    /// <summary>
    /// Checks before resetting so the kills in this window are counted, then clears the timing flag
    /// so the next kill opens a new window.
    /// </summary>
    private void CheckForEnoughKills()
    {
        CheckAchievement();
        timing = false;
        currentKills = 0;
    }

    public override void CheckAchievement()
    {
        if (currentKills >= zombieKillsNeeded)
        {
            Unlocked = true;
        }
    }
}
