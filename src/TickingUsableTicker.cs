/*
 * Spends a ticking usable's tokens one tick at a time until the budget taken at Setup runs out,
 * then tells the usable to stop. The budget is the balance at the time Setup ran, so tokens added
 * later are not spent. For usables that need unscaled time, a pause stops the loop and stores what
 * is left of the current interval, and unpausing waits out that remainder before resuming. Setup
 * must run before Start, which reads the usable.
 */
using System.Collections;
using UnityEngine;

public class TickingUsableTicker : MonoBehaviour
{
    private float lastTickTime;
    private TickingAutoUsable tickingUsable;
    private float tokensToUse;
    private PauseManager pauseManager;
    private float currentTickStart;
    private float nextTickInterval;

    public bool Finished { get; private set; }

    public void Setup(TickingAutoUsable usable)
    {
        pauseManager = GameObjectSingleton<PauseManager>.Instance;
        pauseManager.OnPauseStateChanged += OnPauseStateChanged;
        tickingUsable = usable;
        tokensToUse = tickingUsable.TokenType.AvailableTokens;
    }

    private void OnDestroy()
    {
        if (pauseManager != null) pauseManager.OnPauseStateChanged -= OnPauseStateChanged;
    }

    private void Start()
    {
        nextTickInterval = tickingUsable.TickInterval; 
        StartCoroutine(tickRoutine());
    }

    private void OnPauseStateChanged(bool paused)
    {
        if (tickingUsable.NeedsUnscaledTime == false) return;

        if (paused)
        {
            StopAllCoroutines();
            // The remaining wait is the interval minus the real time elapsed, clamped between 0
            // and the interval, e.g. an interval of 2 with 0.5 s elapsed leaves 1.5.
            nextTickInterval = Mathf.Clamp(tickingUsable.TickInterval - (Time.realtimeSinceStartup - currentTickStart), 0,
                tickingUsable.TickInterval);
        }
        else
        {
            StartCoroutine(resumeRoutine());
        }
    }

    private IEnumerator resumeRoutine()
    {
        // Moves the tick start back in time, so a second pause computes the remainder correctly,
        // e.g. 1.5 of 2 seconds left sets the start 0.5 s in the past.
        currentTickStart = Time.realtimeSinceStartup - (tickingUsable.TickInterval - nextTickInterval);
        yield return new WaitForSecondsRealtime(nextTickInterval);
        nextTickInterval = tickingUsable.TickInterval;
        yield return StartCoroutine(tickRoutine());
    }

    private IEnumerator tickRoutine()
    {
        // Each tick is charged at its start and the wait follows; the loop ends when the remaining
        // budget is below one tick's cost.
        while (tokensToUse >= tickingUsable.PerTickCost)
        {
            currentTickStart = Time.realtimeSinceStartup;
            tickingUsable.TokenType.UseTokens(tickingUsable.PerTickCost);
            tokensToUse -= tickingUsable.PerTickCost;

            if (tickingUsable.NeedsUnscaledTime)
                yield return new WaitForSecondsRealtime(nextTickInterval);
            else
                yield return new WaitForSeconds(nextTickInterval);

            // Resets after a possibly shortened wait, so later ticks use the full interval.
            nextTickInterval = tickingUsable.TickInterval;
        }

        tickingUsable.StopTicking();
    }
}
