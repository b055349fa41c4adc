/*
 * A run modifier that raises upgrade cost. Activating it adds extraCost as an Upgrade_Cost buff,
 * keyed by this modifier, to the provider found in the scene, and disabling it removes that buff.
 */
using UnityEngine;

public class UpgradeCostModifier : AbstractRunModifier
{
    [SerializeField]
    private int extraCost;

    [SerializeField]
    private Inventory itemInventory;

    [SerializeField]
    private AbstractObjectListFilter allitems;

    private UpgradeCostModifierProvider upgradeCostModifierProvider;

    public override void ActivateModifier()
    {
        GetReference();

        upgradeCostModifierProvider.BuffAccounting.AddBuff(this, (int)ItemPropertyBuffs.Upgrade_Cost, extraCost);
    }

    private void GetReference()
    {
        // The provider is looked up once and cached, because FindObjectOfType searches the whole
        // scene.
        if (upgradeCostModifierProvider == null)
        {
            upgradeCostModifierProvider = FindObjectOfType<UpgradeCostModifierProvider>();
        }
    }

    public override void DisableModifier()
    {
        GetReference();
        upgradeCostModifierProvider.BuffAccounting.RemoveBuff(this, (int)ItemPropertyBuffs.Upgrade_Cost);
    }
}
