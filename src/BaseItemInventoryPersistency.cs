/*
 * Saves and loads the item inventory and item slots under fixed keys, binding the generic
 * persistence to the serialized item slot manager.
 */
using UnityEngine;

public class BaseItemInventoryPersistency : GenericSlotPersistency<BaseItemSlot, BaseItemDefinition>
{
	protected override string inventorySaveKey { get { return "itemInventory"; } }

	protected override string slotsSaveKey { get { return "itemSlots"; } }

  [SerializeField]
  BaseItemSlotManager baseItemSlotManager;

  protected override void ResolveSlotManager()
  {
    slotManager = baseItemSlotManager;
  }
}
