/*
 * Counts each full second the player spends in forced movement toward the objective. Starting
 * subscribes to the ShootAtPlayerTarget start and end events. A movement start launches an
 * endlessly looping one-second delayed call that raises the stored counter. A movement end kills
 * that loop, and reaching completion also kills it. Cleanup removes both handlers and kills any
 * running loop.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ActiveMovementObjective : AbstractObjectiveDefinition
{
    [SerializeField]
    private string memoryKey = "useActiveMovement";

    private ShootAtPlayerTarget shootAtPlayerTarget;
    private bool activeMovement;
    private Tween countUpTween;

    public override float TrackedProgress
    {
        get
        {
            return memory == null ? 0 : memory.RememberLong(memoryKey);
        }
    }

    /// <summary>
    /// Fills the {{quantity}} and {{scope}} placeholders with the target count and the scope text.
    /// </summary>
    protected override string formatDescription(string input)
    {
        input = input.Replace("{{quantity}}", Quantity.ToString());
        input = input.Replace("{{scope}}", scopeString(scope));
        return input;
    }

    protected override void startImpl()
    {
        shootAtPlayerTarget = FindObjectOfType<ShootAtPlayerTarget>();
        shootAtPlayerTarget.ForcedMovementStarted += startedMovement;
        shootAtPlayerTarget.ForcedMovementEnded += endedMovement;

        startScope(memoryKey);
    }

    /// <summary>
    /// Runs once per looped tick. Completion is checked after the increase, so the tick that
    /// reaches the target also stops the loop before progress is reported.
    /// </summary>
    private void countUp()
    {
        memory.Increase(memoryKey, 1);

        if (Completed)
        {
            countUpTween.Kill();
            InjectCompleted();
        }
        notifiyAboutProgress();
    }

    private void endedMovement()
    {
        countUpTween.Kill();
    }

    private void startedMovement()
    {
        if (!Active)
        {
            return;
        }

        if (Completed)
        {
            return;
        }

        // With nothing recorded yet, the scope is started again under the same key before counting
        // begins.
        if (Progress == 0)
        {
            startScope(memoryKey);
        }

        // The delayed call ignores time scale and repeats without end (-1 loops). For example,
        // three seconds of forced movement add three ticks, until endedMovement kills the tween.
        countUpTween = DOVirtual.DelayedCall(1, () =>
        {
            countUp();
        }, true).SetLoops(-1);
    }

    protected override void cleanUpImpl()
    {
        shootAtPlayerTarget.ForcedMovementStarted -= startedMovement;
        shootAtPlayerTarget.ForcedMovementEnded -= endedMovement;
        if (countUpTween != null)
        {
            countUpTween.Kill();
        }
    }
}
