/*
 * Loot that grants timed buffs to the looter's character. Each configured buff is added with this
 * loot object as its provider, and a delayed call removes them all after buffLength seconds before
 * the loot animation plays.
 */
using DG.Tweening;
using UnityEngine;

public class BuffLootable : AbstractCurrencyLoot, IPlayerLootBlock
{
    [SerializeField] private BuffDefinition[] buffs;
    [SerializeField] private float buffLength;

    protected override void lootImpl()
    {
        CharacterBehaviour cb = looter.GetComponent<CharacterBehaviour>();
        IBuffAccounting buffAccounting = cb.BuffAccounting;

        foreach (BuffDefinition buffDefinition in buffs)
        {
            // The loot object is the provider key, so two definitions of the same type leave only
            // the later amount in effect.
            buffAccounting.AddBuff(this, (int) buffDefinition.type, buffDefinition.amount);
        }

        DOVirtual.DelayedCall(buffLength,
            () =>
            {
                foreach (BuffDefinition buffDefinition in buffs)
                {
                    buffAccounting.RemoveBuff(this, (int) buffDefinition.type);
                }
            },
            false);

        lootAnimation(true);
    }

    public bool IsBlockedForPlayer => true;
}
