/*
 * Character boost that heals the character by a fixed amount each time its LootSack reports added
 * loot; it subscribes on activation and unsubscribes on disable.
 */
using UnityEngine;

public class LeaderHealOnPartPickup : AbstractCharacterBoostEffect
{
    [SerializeField] private int amount;
    [SerializeField] private string description;

    public override string Description
    {
        get
        {
            var amounts = new string[] {amount.ToString()};
            return string.Format(Loca.Get(description), amounts);
        }
    }

    private CharacterBehaviour currentCharacter;
    private KillObserver killObserver;
    private LootSack characterLootsack;
   
    
    public override void ActivateBoostForCharacter(CharacterBehaviour character)
    {
        currentCharacter = character;
        // The character needs a LootSack component; otherwise GetComponent returns null and the
        // subscription throws.
        characterLootsack = currentCharacter.GetComponent<LootSack>();
        characterLootsack.AddedLoot += onLootAdded;
    }

    /// <summary>
    /// Heals once per AddedLoot event, whatever object was added.
    /// </summary>
    private void onLootAdded(GameObject obj)
    {
        currentCharacter.Character.Stats.Heal(amount);
    }

    public override void DisableBoostForCharacter(CharacterBehaviour character)
    {
        // Takes the LootSack from the character passed in, so it must be the same character as on
        // activation for the handler to be removed.
        currentCharacter = character;
        currentCharacter.GetComponent<LootSack>().AddedLoot -= onLootAdded;
    }
}
