/*
 * A usable item built from a UtilityItem asset. Each Equip adds the boost amount to every listed
 * stat, and for Health it heals and plays a heal effect. Equip stops working once MaxUses uses
 * have been counted.
 */
using System.Linq;

using UnityEngine;

public class UtilityInstance : ICharacterPickup, IMultiusePickup
{
    [SerializeField] private int amount;
    private readonly StatType[] boostedStats;
    private int uses;
        
        
    public UtilityInstance(UtilityItem type)
    {
        UtilityItemType = type;
        boostedStats    = type.BoostedStats;
        amount          = type.BoostAmount;
    }

    public UtilityItem UtilityItemType { get; }

    public Sprite Icon => UtilityItemType.Icon;
        
        
    public void Equip(CharacterBehaviour character)
    {
        // Once the limit is reached, Equip does nothing. A stat listed twice is boosted twice per
        // use.
        if(uses >= UtilityItemType.MaxUses) return;
            
        foreach (var boostedStat in boostedStats)
        {
            switch (boostedStat)
            {
                case StatType.Agility:
                    character.Character.Stats.Agility += amount;
                    break;
                    
                case StatType.Health:
                    character.Character.Stats.Heal(amount);

                    UseCurrentHealEffects(character);

                    break;
                    
                case StatType.Strength:
                    character.Character.Stats.Strength += amount;
                    break;
                    
                case StatType.Perception:
                    character.Character.Stats.Perception += amount;
                    break;
                    
                case StatType.Luck:
                    character.Character.Stats.Luck += amount;
                    break;
            }
        }

        // One use is counted per Equip, however many stats were boosted.
        uses++;
    }

    public int RemainingUses => UtilityItemType.MaxUses - uses;
    
    private void UseCurrentHealEffects(CharacterBehaviour character)
    {
        // Searches every loaded ClickerUsable, inactive ones included, for the one whose id is
        // "single_heal".
        var healEffect = Resources.FindObjectsOfTypeAll<ClickerUsable>().FirstOrDefault(t => t.Meta.id == "single_heal");

        healEffect.ForceUseAtPosition(character.Position);
    }
}
