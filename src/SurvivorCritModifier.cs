/*
 * Tiered modifier that overrides every character's crit multiplier and luck while active.
 * StartEvent stores the old values in arrays indexed like characters, then applies the new ones;
 * CleanupEvent writes them back by the same index, so it must follow StartEvent.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/SurvivorCritModifier")]
public class SurvivorCritModifier : AbstractGameEvent, TieredEvent
{
    [SerializeField]
    private int critMultiplier;

    [SerializeField]
    private int critChance;

    private CharacterBehaviour[] characters;
    private int[] oldLucks;
    private int[] oldMultipliers;

    [SerializeField]
    private int tier;

    public int Tier
    {
        get { return tier; }
    }

    public override void CleanupEvent()
    {
        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].Character.Stats.CritMultiplier = oldMultipliers[i];
            characters[i].Character.Stats.Luck = oldLucks[i];
        }
    }

    private void resolveDependencies()
    {
        // Characters spawned after StartEvent are not included.
        characters = FindObjectsOfType<CharacterBehaviour>();
    }

    public override void StartEvent()
    {
        resolveDependencies();

        oldLucks = new int[characters.Length];
        oldMultipliers = new int[characters.Length];
        for (int i = 0; i < characters.Length; i++)
        {
            oldLucks[i] = characters[i].Character.Stats.Luck;
            oldMultipliers[i] = characters[i].Character.Stats.CritMultiplier;
        }

        foreach (var character in characters)
        {
            character.Character.Stats.CritMultiplier = critMultiplier;
            // Luck is set to ten times critChance, so a critChance of 5 gives luck 50.
            character.Character.Stats.Luck = critChance * 10;
        }
    }
}
