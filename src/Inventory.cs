/*
 * Asset that holds a set of equipables and announces each add and each remove through events;
 * listeners in this code, such as ItemUpgrader and RepairCostModifier, react to ItemAdded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Inventory")]
public class Inventory : ScriptableObject
{
    public event Action<IEquipable, bool> ItemAdded;
    public event Action<IEquipable> ItemRemoved;
    
    private readonly HashSet<IEquipable> inventoryItems = new HashSet<IEquipable>();
    /// <summary>
    /// Adding a duplicate keeps a single entry but still raises ItemAdded; systemAdd is passed on
    /// to listeners unchanged.
    /// </summary>
    public void AddToInventory(IEquipable equipable, bool systemAdd = false)
    {
        inventoryItems.Add(equipable);
        
        ItemAdded?.Invoke(equipable, systemAdd);
    }

    public void RemoveFromInventory(IEquipable equipable)
    {
        inventoryItems.Remove(equipable);
        ItemRemoved?.Invoke(equipable);
    }

    public IEnumerable<IEquipable> EquipablesInInventory => inventoryItems;

    /// <summary>
    /// Clear empties the set without raising ItemRemoved.
    /// </summary>
    public void Clear()
    {
        inventoryItems.Clear();
    }
}
