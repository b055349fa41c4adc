/*
 * A character's looting of currency: LootTarget announces the target through LootingTarget (so
 * skills can change what it gives) and then loots it into the character's loot sack.
 */
using System;
using UnityEngine;

public class CurrencyLootBehaviour : MonoBehaviour
{
    public event Action<AbstractCurrencyLoot> LootingTarget;

    public void LootTarget(AbstractCurrencyLoot target)
    {
        if (target == null)
        {
            return;
        }
        LootingTarget?.Invoke(target);
        target.Loot(GetComponentInParent<LootSack>());
    }
}
