/*
 * Run modifier that adds extraCost to the repair cost of every InventoryWeapon in the weapon
 * inventory, both those present on activation and any added later.
 */
using UnityEngine;

public class RepairCostModifier : AbstractRunModifier
{
    [SerializeField] private int extraCost;
    [SerializeField] private Inventory weaponInventory;
    public override void ActivateModifier()
    {
        // Subscribing covers later additions, while the loop applies the same handler directly to
        // items already in the inventory.
        weaponInventory.ItemAdded += SetupCost;

        foreach (var item in weaponInventory.EquipablesInInventory)
        {
            SetupCost(item, false);
        }
    }

    private void SetupCost(IEquipable arg1, bool arg2)
    {
        var item = arg1 as InventoryWeapon;
        if (item != null)
        {
            item.RepairCost += extraCost;
        }
    }
    
    public override void DisableModifier()
    {
        // Disable stops changes to newly added items but leaves the raised costs in place.
        weaponInventory.ItemAdded -= SetupCost;
    }
}
