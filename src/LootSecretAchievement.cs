/*
 * Unlocks when any SecretLootable in the scene is looted during a gameplay session; the
 * per-session count restarts at zero on each gameplay start.
 */
using UnityEngine;

public sealed class LootSecretAchievement : AbstractGameplayAchievement
{
    private SecretLootable[] secrets;
    private int lootedCount;
    
    protected override void Gameplaystarted()
    {
        Cleanup();
        lootedCount = 0;
        // Only secrets that exist when gameplay starts are subscribed; the array is kept so
        // Cleanup unsubscribes from the same objects.
        secrets = FindObjectsOfType<SecretLootable>();
        foreach (var secret in secrets)
        {
            secret.SecretLooted += OnSecretLooted;
        }
    }

    protected override void Cleanup()
    {
        if (secrets == null)
        {
            return;
        }
        
        foreach (var secret in secrets)
        {
            if (secret != null)
            {
                secret.SecretLooted -= OnSecretLooted;
            }
        }
    }

    private void OnSecretLooted()
    {
        lootedCount++;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {      
        // The threshold is one, so the first secret looted unlocks.
        if (lootedCount >= 1)
        {
            Unlocked = true;
        }
    }
}
