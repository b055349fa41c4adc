/*
 * Unlocks the weapon-information entry of every InventoryWeapon in the assigned inventory, first
 * for weapons already held on Start and then for each one added later. The entry comes from the
 * weapon's build information, not from the inventory item itself, and items of other types are
 * skipped.
 */
using UnityEngine;

public class UnlockWeaponInventoryEncyclopediaEntry : MonoBehaviour
{
	[SerializeField]
	private EncyclopediaPersistency persistency;
	[SerializeField]
	private Inventory weaponInventory;

	void Start()
	{
		foreach (var item in weaponInventory.EquipablesInInventory)
		{
			OnItemAdded(item, false);
		}
		
		weaponInventory.ItemAdded += OnItemAdded;
	}

	void OnDestroy()
	{
		if (weaponInventory != null)
		{
			weaponInventory.ItemAdded -= OnItemAdded;
		}
	}

	void OnItemAdded(IEquipable item, bool sysAdd)
	{
		if (!(item is InventoryWeapon inventoryWeapon))
		{
			return;
		}

		if (!(inventoryWeapon.BuildInformation.WeaponType.WeaponInformation is IEncyclopediaEntry entry))
		{
			return;
		}

		persistency.SetUnlockState(entry, true);
	}
}
