/*
 * Unlocks the encyclopedia entry of each IEncyclopediaEntry item in the assigned inventory. Items
 * already held are handled on Start, then each later one through ItemAdded.
 */
using UnityEngine;

public class UnlockGenericInventoryEncyclopediaEntry : MonoBehaviour
{
	[SerializeField] private EncyclopediaPersistency persistency;
	[SerializeField] private Inventory inventory;

	private void Start()
	{
		// Existing items are processed before subscribing, so items present before Start are also
		// unlocked.
		foreach (var item in inventory.EquipablesInInventory)
		{
			OnItemAdded(item, false);
		}
		
		inventory.ItemAdded += OnItemAdded;
	}

	private void OnDestroy()
	{
		if (inventory != null)
		{
			inventory.ItemAdded -= OnItemAdded;
		}
	}

	private void OnItemAdded(IEquipable item, bool sysAdd)
	{
		if (item is IEncyclopediaEntry entry)
		{
			persistency.SetUnlockState(entry, true);

		}
	}
}
