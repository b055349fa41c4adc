/*
 * Unlocks when danger time begins with no successful heal since gameplay started. Gameplaystarted
 * clears both flags, then subscribes to the healer and to gameManager's DangerTimeStarted. The
 * check runs only when night starts.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class NoHealDayAchievement : AbstractGameplayAchievement
{
    
    private SurvivorHealer survivorHealer;
    private bool healed;
    private bool reachedNightTime;
    
    protected override void Gameplaystarted()
    {
        Cleanup();
        
        reachedNightTime = false;
        healed = false;
        survivorHealer = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorHealer>(); 
        survivorHealer.OnSuccessfulHeal += OnHeal;
        gameManager.DangerTimeStarted += NightTimeStarted;
    }

    protected override void Cleanup()
    {
        if (survivorHealer != null)
        {
            survivorHealer.OnSuccessfulHeal -= OnHeal;
        }

        if (gameManager != null)
        {
            gameManager.DangerTimeStarted -= NightTimeStarted;
        }
    }

    private void NightTimeStarted()
    {
        reachedNightTime = true;
        CheckAchievement();
    }

    private void OnHeal(Vector3 pos)
    {
        // Only records the heal; a heal can never unlock, so there is nothing to check.
        healed = true;
    }

    public override void CheckAchievement()
    {
        // Example: a heal before danger time leaves healed true, so reaching night doesn't unlock
        // for that session.
        if (reachedNightTime && !healed)
        {
            Unlocked = true;
        }
    }
}
