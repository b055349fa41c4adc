/*
 * Run modifier that sets the shop items definition's DrawReduced flag while active and clears it
 * on disable.
 */
using UnityEngine;

public class LimitVendingMachine : AbstractRunModifier
{
    [SerializeField] private ShopItemsDefinition shopItems;

    public override void ActivateModifier()
    {
        shopItems.DrawReduced = true;    
    }

    public override void DisableModifier()
    {
        shopItems.DrawReduced = false;
    }
}
