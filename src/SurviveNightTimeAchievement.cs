/*
 * Unlocks after timeNeeded seconds have passed since danger time began. When DangerTimeStarted
 * fires, Cleanup stops any running counter, unsubscribes and resets the count. A coroutine then
 * adds one each second and checks, stopping once unlocked.
 */
using System.Collections;
using UnityEngine;

public class SurviveNightTimeAchievement : AbstractGameplayAchievement
{
    [SerializeField]
    private float timeNeeded;

    private Coroutine checkingRoutine;
    private int timeSurvived;
    
    protected override void Gameplaystarted()
    {
        Cleanup();
        gameManager.DangerTimeStarted += OnNightStarted;
    }

    protected override void Cleanup()
    {
        if (checkingRoutine != null)
        {
            StopCoroutine(checkingRoutine);
        }
        if (gameManager != null)
        {
            gameManager.DangerTimeStarted -= OnNightStarted;
        }
        
        timeSurvived = 0;
    }

    private void OnNightStarted()
    {
        // Cleanup here also removes the DangerTimeStarted handler, so only the first night after
        // Gameplaystarted starts the counter.
        Cleanup();
        checkingRoutine = StartCoroutine(CheckingRoutine());
    }

    private IEnumerator CheckingRoutine()
    {
        // One WaitForSeconds is created and reused on every loop.
        var oneSecondWait = new WaitForSeconds(1);
        
        while (!Unlocked)
        {
            yield return oneSecondWait;
            timeSurvived++;
            CheckAchievement();
        }
    }

    public override void CheckAchievement()
    {     
        // timeSurvived counts whole seconds; for example, timeNeeded 30.5 needs 31 ticks.
        if (timeSurvived >= timeNeeded)
        {
            Unlocked = true;
        }
    }
}
