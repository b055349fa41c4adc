/*
 * Counts weapons of targetRarity that are in weaponInventory at the same time and unlocks once
 * there are targetAmount of them. OnEnable clears the list, subscribes to the add and remove
 * events, then replays every item already in the inventory through ItemAdded.
 */
using System.Collections.Generic;
using UnityEngine;

public class FindWeaponAchievement : AbstractAchievement
{
    [SerializeField]
    private int targetAmount = 1;
    [SerializeField]
    private Rarity targetRarity;
    [SerializeField]
    private Inventory weaponInventory;

    private List<IEquipable> currentWeapons = new List<IEquipable>();
    
    protected override void OnEnable()
    {
        base.OnEnable();

        // Cleared before the replay, so re-enabling doesn't count the existing weapons twice.
        currentWeapons.Clear();
        weaponInventory.ItemAdded += ItemAdded;
        weaponInventory.ItemRemoved += ItemRemoved;
        
        foreach (var item in weaponInventory.EquipablesInInventory)
        {
            ItemAdded(item, false);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (weaponInventory != null)
        {
            weaponInventory.ItemAdded -= ItemAdded;
            weaponInventory.ItemRemoved -= ItemRemoved;
        }
    }

    private void ItemAdded(IEquipable item, bool systemAdd)
    {
        // Equipables that aren't InventoryWeapon, and weapons of another rarity, are ignored.
        if (!(item is InventoryWeapon weapon))
        {
            return;
        }
        
        if (weapon.BuildInformation.WeaponType.Rarity != targetRarity)
        {
            return;
        }
        
        currentWeapons.Add(item);
        CheckAchievement();
    }

    private void ItemRemoved(IEquipable item)
    {
        // Removal only lowers the count and doesn't re-check; because CheckAchievement only ever
        // sets Unlocked to true, an unlock is never undone here.
        if (currentWeapons.Contains(item))
        {
            currentWeapons.Remove(item);
        }
    }

    public override void CheckAchievement()
    {
        if (currentWeapons.Count >= targetAmount)
        {
            Unlocked = true;
        }
    }
}
