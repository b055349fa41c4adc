/*
 * Runs a loading transition driven by an Animator, whose animation events report back through
 * ScreenFinishedHiding, BubbleFinishedShowing and BubbleFinishedHiding. Callers register work as
 * actions that each receive a completion callback. The screen opens when the first batch arrives
 * and closes once every registered action has called back. An optional loading bubble, set
 * beforehand with SetLoadingBubble, adds a timed phase: an init callback runs while the screen is
 * covered, and the bubble is then kept up for a minimum focus time. Pausing stays disabled for the
 * whole sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitionManager : GameObjectSingleton<TransitionManager>
{
    [SerializeField] Animator animator;
    [SerializeField] float bubbleClosedTime; // This is the time the animator is fully black and nothing a visble.
    [SerializeField] float minStandardLoadTime; // This is when the bubble is not present, and we want to wait a certain amout of time before hiding the load
    [SerializeField] float minBubbleFocusTime; // This is the time the focus is given to the bubble, because players tend to skip ahead.

    /// <summary>
    /// The visibility integer is set to 0 when opening the screen or hiding the bubble, to 1 to
    /// show the bubble, and to 2 when closing.
    /// </summary>
    readonly int visibleAnimatorId = Animator.StringToHash("visibility");
    readonly int noLoadingAnimatorId = Animator.StringToHash("hideloading");

    float bubbleOpenedTimestamp;

    /// <summary>
    /// Each waiting flag is set before its animator change and cleared by the matching animation
    /// event; the coroutines poll these flags with WaitUntil.
    /// </summary>
    bool waitingForFullyVisible;
    bool waitingForReadyToLoad;
    bool waitingForBubbleToHide;

    /// <summary>
    /// Pending actions. Because this is a HashSet, the same delegate registered twice counts as one
    /// pending entry.
    /// </summary>
    HashSet<Action<Action>> registeredActions = new HashSet<Action<Action>>();

    Action cachedLoadingBubbleCallback;
    Action cachedLoadingBubbleFinishedCallback;
    bool usingLoadingBubble;

    public event Action OnReadyToHide;

    /// <summary>
    /// Must be called before registering actions for the bubble path to run. A null init callback
    /// turns the bubble off, and finishedCallback is still invoked on close either way.
    /// </summary>
    public void SetLoadingBubble(Action initCallback, Action finishedCallback = null)
    {
        cachedLoadingBubbleCallback = initCallback;
        cachedLoadingBubbleFinishedCallback = finishedCallback;
        usingLoadingBubble = cachedLoadingBubbleCallback != null;
    }

    public void SetPermanaentBubble(Action everythingHiddenCallback, Action finishedCallback)
    {
        StartCoroutine(SetPermanaentBubbleRoutine(everythingHiddenCallback, finishedCallback));
    }

    /// <summary>
    /// Same covered-then-bubble sequence as register, but it also sets hideloading and schedules no
    /// close; finishedCallback runs once the bubble has shown.
    /// </summary>
    IEnumerator SetPermanaentBubbleRoutine(Action everythingHiddenCallback, Action finishedCallback)
    {
        openLoadingScreen();

        yield return new WaitUntil(() => !waitingForFullyVisible);
        yield return new WaitForSecondsRealtime(bubbleClosedTime / 2f);

        everythingHiddenCallback?.Invoke();

        yield return new WaitForSecondsRealtime(bubbleClosedTime / 2f);

        waitingForReadyToLoad = true;
        if (animator != null) { animator.SetBool(noLoadingAnimatorId, true); }
        if (animator != null) { animator.SetInteger(visibleAnimatorId, 1); }

        yield return new WaitUntil(() => !waitingForReadyToLoad);

        finishedCallback?.Invoke();
    }

    public void RegisterActionForLoadingScreen(Action<Action> action)
    {
        RegisterMultipleActionsForLoadingScreen(new Action<Action>[] { action });
    }

    public void RegisterMultipleActionsForLoadingScreen(Action<Action>[] actions)
    {
        StartCoroutine(register(actions));
    }

    IEnumerator register(Action<Action>[] actions)
    {
        PauseManager.Instance.DisabledPausing = true;
        // Only a batch arriving while nothing is pending opens the screen; later batches join the
        // screen that is already open.
        if (registeredActions.Count <= 0)
        {
            openLoadingScreen();
            yield return new WaitUntil(() => !waitingForFullyVisible);
        }

        if (cachedLoadingBubbleCallback != null)
        {
            // The init callback runs midway through bubbleClosedTime. Real-time waits are used so
            // a reduced time scale doesn't stretch them.
            yield return new WaitForSecondsRealtime(bubbleClosedTime / 2f);

            PauseManager.Instance.SetPaused(false);

            cachedLoadingBubbleCallback();

            yield return new WaitForSecondsRealtime(bubbleClosedTime / 2f);

            waitingForReadyToLoad = true;
            if (animator != null) { animator.SetInteger(visibleAnimatorId, 1); }

            yield return new WaitUntil(() => !waitingForReadyToLoad);

            // Time.time is scaled time, and closeLoadingScreen measures the minimum bubble focus
            // time against this value.
            bubbleOpenedTimestamp = Time.time;
        }
        else
        {
            yield return new WaitForSecondsRealtime(minStandardLoadTime);
        }

        // All actions are added before any is started, so one that completes synchronously cannot
        // empty the set and close the screen while the others are still unstarted.
        foreach (var action in actions)
        {
            registeredActions.Add(action);
        }

        foreach (var action in actions)
        {
            action(() =>
            {
                registeredActions.Remove(action);
                if (registeredActions.Count <= 0)
                {
                    // The last action to report completion starts the close sequence.
                    StartCoroutine(closeLoadingScreen());
                }

            });
        }
    }

    void Start()
    {

    }

    void openLoadingScreen()
    {
        if (animator != null) { animator.SetInteger(visibleAnimatorId, 0); }
        waitingForFullyVisible = true;
    }

    IEnumerator closeLoadingScreen()
    {
        if (usingLoadingBubble)
        {
            // Example: with minBubbleFocusTime 3 and the bubble opened 1.2 seconds earlier, it
            // waits a further 1.8 seconds.
            var timeSinceOpened = Time.time - bubbleOpenedTimestamp;
            var timeLeft = minBubbleFocusTime - timeSinceOpened;

            if (timeLeft > 0)
            {
                yield return new WaitForSeconds(timeLeft);
            }
            
            yield return null;

            waitingForBubbleToHide = true;
            if (animator != null) { animator.SetInteger(visibleAnimatorId, 0); }

            yield return new WaitUntil(() => !waitingForBubbleToHide);

            yield return new WaitForSeconds(bubbleClosedTime / 2f);

            cachedLoadingBubbleFinishedCallback?.Invoke();
            
        }
        else
        {
            cachedLoadingBubbleFinishedCallback?.Invoke();
        }

        // Fires after the finished callback and before the final animator change.
        OnReadyToHide?.Invoke();

        if (usingLoadingBubble)
        {
            yield return new WaitForSeconds(bubbleClosedTime / 2f);
        }

        if (animator != null) { animator.SetBool(noLoadingAnimatorId, false); }
        if (animator != null) { animator.SetInteger(visibleAnimatorId, 2); }

        // Clears both bubble callbacks, so the next transition runs without a bubble unless
        // SetLoadingBubble is called again.
        SetLoadingBubble(null);

        PauseManager.Instance.DisabledPausing = false;
    }

    public void ScreenFinishedHiding()
    {
        waitingForFullyVisible = false;
    }

    public void BubbleFinishedShowing()
    {
        waitingForReadyToLoad = false;
    }

    public void BubbleFinishedHiding()
    {
        waitingForBubbleToHide = false;
    }
}
