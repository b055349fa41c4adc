/*
 * A pickup that heals whoever loots it by Amount, then plays the loot animation;
 * IsBlockedForPlayer always reports true.
 */
using UnityEngine;

public class HealLoot : AbstractCurrencyLoot, IPlayerLootBlock
{
    [SerializeField] private int amount = 0;
    public int Amount
    {
        get { return amount; }
        set { amount = value; }
    }

    protected override void lootImpl()
    {
        looter.GetComponent<CharacterBehaviour>().Character.Stats.Heal(this.Amount);
        lootAnimation(true);
    }

    public bool IsBlockedForPlayer
    {
        get
        {
            return true;
        }
    }
}
