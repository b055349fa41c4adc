/*
 * Unlocks the first time any alive team survivor's health rises from below 20. When gameplay
 * starts it subscribes to each survivor's HealthChanged event. Cleanup removes those handlers and
 * also runs first on every start, so handlers don't pile up.
 */
using UnityEngine;

public class HealAlmostDead : AbstractGameplayAchievement
{
    private CharacterBehaviour[] characters;
    private bool healed;
    private SurvivorManager survivorManager;
    
    protected override void Gameplaystarted()
    {
        Cleanup();
        survivorManager = GameObjectSingleton<SurvivorManager>.Instance;
        characters = survivorManager.AliveSurvivorsInTeam;
        foreach (var character in characters)
        {
            if (character != null)
            {
                character.Character.Stats.HealthChanged += OnHealthChanged;
            }
        }
    }

    protected override void Cleanup()
    {
        if (characters ==  null)
        {
            return;
        }
        
        foreach (var character in characters)
        {
            if (character != null)
            {
                character.Character.Stats.HealthChanged -= OnHealthChanged;
            }
        }
    }

    private void OnHealthChanged(float old, float curr)
    {
        // Example: 15 to 40 counts. 25 to 60 is ignored because the old value was 20 or more, and
        // 15 to 10 or 15 to 15 is ignored because health didn't rise.
        if (old >= 20 || curr <= old)
        {
            return;
        }

        healed = true;
        CheckAchievement();
    }

    public override void CheckAchievement()
    {
        if (healed)
        {
            Unlocked = true;
        }
    }
}
