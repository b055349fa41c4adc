/*
 * Persists an inventory and a slot manager's slots to an ES3File. Items are stored by GUID and
 * upgrade flag, and slots by content GUID and unlock flag. Subclasses supply the two save keys and
 * set slotManager in ResolveSlotManager, which Save, Load and generateDefaultData call first. Load
 * resets every known item type to unequipped and not upgraded, restores the inventory, then
 * re-equips slots by position. If no inventory key exists, it falls back to default data instead.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Generic persistency for a slot manager.
/// </summary>
/// <typeparam name="TSlotType">The Type of the empty Slot. Needs to be new()-able</typeparam>
/// <typeparam name="TContentType">The type of the items / content that can be stored in the slot.</typeparam>
public abstract class GenericSlotPersistency<TSlotType, TContentType> : ScriptableObject, ISubPersistencyModule
  where TSlotType : class, ISlot<TContentType>, new()
  where TContentType : class, IEquipable, IScriptableObjectGUID, IEquipUpgradable, new()
{
  [SerializeField]
  Inventory equipableInventory;
  [SerializeField]
  AbstractScriptableObjectDatabase itemTypeList;

  protected ISlotManager<TSlotType, TContentType> slotManager;

  protected abstract string inventorySaveKey { get; }

  protected abstract string slotsSaveKey { get; }

  protected abstract void ResolveSlotManager();


  public void Save(ES3File es3)
  {
    ResolveSlotManager();

    // Inventory entries that are not TContentType are left out of the save.
    var equipableInventoryGID = equipableInventory.EquipablesInInventory.Select(i => i as TContentType).Where(i => i != null).Select(i => new EquipableSerialization { equipableId = i.GUID, isUpgraded = i.IsUpgraded }).ToArray();
    // Empty slots are stored with a null id.
    var closedSlots = slotManager.Slots.Select(s => new EquipSlotSerialization { equipableId = ((s.EquippedContent as IScriptableObjectGUID)?.GUID), isUnlocked = s.IsUnlocked }).ToArray();

    es3.Save(inventorySaveKey, equipableInventoryGID);
    es3.Save(slotsSaveKey, closedSlots);
  }

  public void Load(ES3File es3, float loadedVersion, float currentVersion)
  {
    ResolveSlotManager();
    equipableInventory.Clear();
    slotManager.Clear();

    // Every item type in the database is reset before restoring, so equip and upgrade state from
    // before the load does not carry over.
    var allEquipableTypes = itemTypeList.Objects<TContentType>();
    foreach (var t in allEquipableTypes)
    {
      t.IsEquipped = false;
      t.IsUpgraded = false;
      if (t.Upgrade != null)
        t.Upgrade.IsEquipped = false;
    }

    if (!es3.KeyExists(inventorySaveKey))
    {
      generateDefaultData();
      return;
    }

    // Saved ids with no matching item type are skipped; matched items get their upgrade flag
    // restored before they are added to the inventory.
    var loadedInventory = es3.Load<EquipableSerialization[]>(inventorySaveKey).Select((i) =>
    {
      TContentType obj = allEquipableTypes.ObjectWithGuid(i.equipableId);
      if (obj != null)
        obj.IsUpgraded = i.isUpgraded;
      return obj;
    }).Where(o => o != null).ToArray();
    foreach (var item in loadedInventory)
      equipableInventory.AddToInventory(item, false);

    // The slots key is optional; without it, slots keep the state produced by Clear.
    if (!es3.KeyExists(slotsSaveKey))
      return;

    var loadedSlots = es3.Load<EquipSlotSerialization[]>(slotsSaveKey);

    for (var i = 0; i < loadedSlots.Length; i++)
    {
      var loadedSlot = loadedSlots[i];

      // Saved slots beyond the current slot count are ignored.
      if (slotManager.Slots.Length <= i)
        continue;

      var slot = slotManager.Slots[i];
      slot.IsUnlocked = loadedSlot.isUnlocked;

      var equipableForSlot = allEquipableTypes.ObjectWithGuid(loadedSlot.equipableId);

      // A missing or unknown id leaves the slot empty but keeps its saved unlock state.
      if (equipableForSlot == null)
      {
        slot.Unequip();
        continue;
      }
      slot.Equip(equipableForSlot);
    }
  }

  /// <summary>
  /// Default state for a fresh save: only the first slot is unlocked.
  /// </summary>
  protected virtual void generateDefaultData()
  {
    ResolveSlotManager();

    if (slotManager.Slots.Length == 0)
      return;

    slotManager.Slots[0].IsUnlocked = true;
  }

  /// <summary>
  /// Clears the inventory and deletes both keys; the slot manager itself is left as it is.
  /// </summary>
  public void Clear(ES3File es3)
  {
    equipableInventory.Clear();

    es3.DeleteKey(inventorySaveKey);
    es3.DeleteKey(slotsSaveKey);
  }
}
