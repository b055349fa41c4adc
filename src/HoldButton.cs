/*
 * Turns a press into a hold-to-confirm action. StartPressing fills the progress images over
 * holdTimeNeeded and invokes buttonAction when that time elapses, while StopPressing interrupts
 * the hold. The shared tryToCancel flag makes every hold last at least minSimulatedTime, so a
 * quick tap still shows some progress before it is cancelled. All tweens run on unscaled time and
 * are tracked so KillAllTweens can reset them together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class HoldButton : MonoBehaviour
{
    [SerializeField] private float      minSimulatedTime = 0.5f;
    [SerializeField] private float      holdTimeNeeded   = 1f;
    [SerializeField] private Image[]    progressImages;
    [SerializeField] private UnityEvent buttonAction;

    private Button button;
    private bool   tryToCancel;
    private Tween  progressTween;
    private Tween  timeoutTween;

    private List<Tween> tweens = new List<Tween>();

    public event Action OnInterrupted;
    
    private void Start()
    {
        button = GetComponent<Button>();

        // Clears any fill left in the progress images so they start empty.
        KillAllTweens();
    }

    /// <summary>
    /// Pointer down event from the trigger
    /// </summary>
    public void StartPressing(BaseEventData eventData)
    {
        var pointerData = eventData as PointerEventData;
        if (pointerData == null)
            return;

        if (pointerData.button != PointerEventData.InputButton.Left)
            return;
        
        tryToCancel = false;

        if (button != null && !button.interactable)
            return;

        KillAllTweens();

        foreach (Image progressImage in progressImages)
        {
            var tween = progressImage
                .DOFillAmount(1, holdTimeNeeded)
                .SetEase(Ease.Linear)
                .SetUpdate(true);

            tweens.Add(tween);
        }

        progressTween = DOVirtual.DelayedCall(holdTimeNeeded, () =>
        {
            buttonAction.Invoke();
        }).SetUpdate(true);

        // Example with minSimulatedTime 0.5: a release at 0.2 only sets tryToCancel, so this
        // callback cancels at 0.5. With no release yet, it sets the flag so that a later
        // StopPressing cancels at once.
        timeoutTween = DOVirtual.DelayedCall(minSimulatedTime, () =>
        {
            if (tryToCancel)
                Cancel();

            tryToCancel = true;
        }).SetUpdate(true);
    }

    /// <summary>
    /// Event trigger pointer up or some other cancel trigger
    /// </summary>
    public void StopPressing()
    {
        // A release after the action has fired also lands here, resetting the fills and raising
        // OnInterrupted.
        if (tryToCancel)
            Cancel();
        
        tryToCancel = true;
    }

    private void KillAllTweens()
    {
        progressTween?.Kill();
        timeoutTween?.Kill();

        foreach (Tween tween in tweens)
        {
            tween?.Kill();
        }

        foreach (var t in progressImages)
        {
            t.fillAmount = 0;
        }
        
        tweens.Clear();
    }

    private void Cancel()
    {
        KillAllTweens();
        StopAllCoroutines();
        
        tryToCancel = false;
        
        OnInterrupted?.Invoke();
    }
}
