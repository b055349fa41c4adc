/*
 * Each time it is enabled, waits delay seconds and then sets the spawner's Amount to targetAmount.
 * Disabling it cancels a pending change.
 */
using DG.Tweening;
using UnityEngine;

public class DelayedSpawnerActivator : MonoBehaviour
{
    [SerializeField] private float delay;
    [SerializeField] private ProgressBasedZombieSpawner spawner;
    [SerializeField] private int targetAmount;
    private Tween tween;

    private void OnEnable()
    {
        // false makes the delay follow scaled time, so a timeScale of zero holds it.
        tween = DOVirtual.DelayedCall(delay, () =>
        {
            spawner.Amount = targetAmount;
        }, false);
    }

    private void OnDisable()
    {
        // Kill(false) drops the call without running it.
        tween?.Kill(false);
    }
}
