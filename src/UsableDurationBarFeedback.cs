/*
 * Shows a bar with a countdown while a ticking usable runs. Each use replaces any earlier bar with
 * a new one showing the power's icon and starts a text countdown. When use finishes, the countdown
 * is killed and the bar is removed.
 */
using DG.Tweening;
using UnityEngine;

public class UsableDurationBarFeedback : MonoBehaviour
{
    private TickingAutoUsable usable;
    private BarItemFeedback feedback;
    private ItemFeedbackManager itemFeedbackManager;

    private Coroutine coroutine;
    private Tween timerTween;

    private void Start()
    {
        usable = GetComponent<TickingAutoUsable>();
        if (usable != null)
        {
            usable.WasUsed += OnUsed;
            usable.OnFinishedUsing += OnFinished;
        }
    }

    private void OnDestroy()
    {
        timerTween?.Kill();
        if (usable != null)
        {
            usable.WasUsed -= OnUsed;
            usable.OnFinishedUsing -= OnFinished;
        }
    }

    private void OnUsed(Usable obj)
    {
        if (itemFeedbackManager == null)
            itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();

        if (feedback != null)
            itemFeedbackManager.RemoveBarFeedback(feedback);

        feedback =
            itemFeedbackManager.PlaceBarFeedback(
                (usable.TokenType as SpecialPowerDefinition).Icon, 0f) as BarItemFeedback;

        if (coroutine != null) StopCoroutine(coroutine);
        timerTween?.Kill();

        // The estimated seconds are slot capacity × interval ÷ cost per tick, e.g. 10 × 1 ÷ 2 = 5.
        ShowTimer(usable.MaxCapacityOfAssignedPowerSlot * usable.TickInterval / usable.PerTickCost);
    }


    private void OnFinished(Usable obj)
    {
        if (coroutine != null) StopCoroutine(coroutine);
        timerTween?.Kill();

        if (feedback != null)
            itemFeedbackManager.RemoveBarFeedback(feedback);
    }

    private void ShowTimer(float duration)
    {
        feedback.SetTextFieldActive(true);
        feedback.SetText(Mathf.FloorToInt(duration).ToString());

        // Every half second the remaining time drops by 0.5 and the text shows its floor, until it
        // reaches zero; each call stores the newest tween, so Kill stops the chain.
        timerTween = DOVirtual.DelayedCall(0.5f, () =>
        {
            duration -= 0.5f;
            if (duration > 0) ShowTimer(duration);
        });
    }
}
