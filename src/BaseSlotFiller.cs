/*
 * At Start this unlocks startingUnlockedSlots slots and adds every item from itemsToSpawn to the
 * inventory as unequipped. It then fills each empty unlocked slot, in list order, with a randomly
 * chosen unequipped item until slots or items run out. Finally it rebuilds the slot panel.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class BaseSlotFiller : MonoBehaviour
{
    [SerializeField] private int startingUnlockedSlots = 3;
    [SerializeField] private Inventory baseItemInventory;
    [SerializeField] private BaseItemSlotManager baseItemSlotManager;
    [SerializeField] private BaseItemList itemsToSpawn;
    
    [ReadOnly] public int slotsUnlocked;

    /// <summary>
    /// Odin shows this as an inspector button.
    /// </summary>
    [Button]
    public void UnlockASlot()
    {
        baseItemSlotManager.UnlockNextSlot();
    }
    
    private void Start()
    {
        for (int i = 0; i < startingUnlockedSlots; i++)
        {
            baseItemSlotManager.UnlockNextSlot();
        }

        foreach (var item in itemsToSpawn.Objects<BaseItemDefinition>())
        {
            // The flag is reset before adding, so every spawned item counts as unequipped in the
            // filter below.
            item.IsEquipped = false;
            baseItemInventory.AddToInventory(item, false);
        }
        
        var unlockedSlots = baseItemSlotManager.Slots.Where(t=>t.IsUnlocked && t.EquippedContent == null).ToList();
        var unequippedItems = baseItemInventory.EquipablesInInventory.Where(t=>!t.IsEquipped).ToList();

        // With 3 empty slots and 5 items, 3 passes run and 2 items stay in the inventory. With 2
        // items and 3 slots, the third slot stays empty.
        while (unequippedItems.Count > 0 && unlockedSlots.Count != 0)
        {
            BaseItemSlot slot = unlockedSlots[0];
            // The integer Random.Range excludes its maximum, so the index runs from 0 to Count-1.
            var itemToEquip = unequippedItems[Random.Range(0, unequippedItems.Count)];
            BaseItemDefinition itemDef = itemToEquip as BaseItemDefinition;
            slot.Equip(itemDef);
            unequippedItems.Remove(itemToEquip);
            unlockedSlots.Remove(slot);
        }
        // The slot panel is rebuilt so its portraits show the items just equipped.
        GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<BaseSlotsPanel>().UpdateBaseItems();
    }
}
