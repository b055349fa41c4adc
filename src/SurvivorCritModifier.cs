using UnityEngine;

[CreateAssetMenu(menuName = "RA/Modifiers/SurvivorCritModifier")]
public class SurvivorCritModifier : AbstractGameEvent, TieredEvent
{
    [SerializeField]
    private int critMultiplier;

    [SerializeField]
    private int critChance;

    private CharacterBehaviour[] characters;
    private int oldLuck;

    private int oldMultiplier;
    [SerializeField]
    private int tier;

    public int Tier
    {
        get { return tier; }
    }

    public override void CleanupEvent()
    {
        foreach (var character in characters)
        {
            character.Character.Stats.CritMultiplier = oldMultiplier;
            character.Character.Stats.Luck = oldLuck;
        }
    }

    private void resolveDependencies()
    {
        characters = FindObjectsOfType<CharacterBehaviour>();
    }

    public override void StartEvent()
    {
        resolveDependencies();

        oldLuck = characters[0].Character.Stats.Luck;
        oldMultiplier = characters[0].Character.Stats.CritMultiplier;

        foreach (var character in characters)
        {
            character.Character.Stats.CritMultiplier = critMultiplier;
            character.Character.Stats.Luck = critChance * 10;
        }
    }
}
