/*
 * Sometimes doubles the parts of scrap this character starts looting, with a chance that grows
 * with level.
 */
using UnityEngine;

public class LooterSkill : MonoBehaviour
{
    /// <summary>
    /// Level 4 gives 0.01 + 0.04 = 0.05.
    /// </summary>
    public float SkillChance { get => 0.01f + 0.01f * characterBehaviour.Character.Stats.Level; }
    AbstractCurrencyLoot lastLoot;
    CurrencyLootBehaviour lootBehaviour;
    CharacterBehaviour characterBehaviour;
    void Start()
    {
        lootBehaviour = GetComponentInParent<CurrencyLootBehaviour>();
        characterBehaviour = GetComponentInParent<CharacterBehaviour>();

        lootBehaviour.LootingTarget += modifyLoot;
    }

    private void OnDestroy()
    {
        if (lootBehaviour != null)
        {
            lootBehaviour.LootingTarget -= modifyLoot;
        }
    }

    private void modifyLoot(AbstractCurrencyLoot obj)
    {
        ScrapItem item = obj as ScrapItem;
        // An item already doubled is skipped. lastLoot is set only on success, so a failed roll
        // can be retried on a later event for the same item.
        if (item == null || item == lastLoot) return;


        if(Random.Range(0f,1f) > SkillChance)
        {
            return;
        }
        lastLoot = item;
        // Only Parts is set, so the other members of the new amount keep their defaults.
        GameBalance.GameEconomyAmount a = new GameBalance.GameEconomyAmount { Parts = item.CurrencyAmount.Parts*2 };
        item.CurrencyAmount = a;
    }
}
