/*
 * Gives survivors their starting weapons shortly after the scene starts. After a 0.1 second delay
 * that ignores time scale, it adds random weapons to the inventory and repairs a random subset.
 * Optionally, it then hands repaired, unequipped weapons to living team survivors and refreshes
 * the character panel. OnSurvivorsEquipped fires once assignment ends, whether or not any weapons
 * were handed out.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class InitialSurvivorEquipper : MonoBehaviour
{
	[SerializeField] Inventory inventory;
	[SerializeField] WeaponTypeSpecification[] possibleWeapons;
	[SerializeField] int amountToSpawn;
	[SerializeField] int amountToRepair;

	[SerializeField] bool TakeRandomWeapons;

	public event Action OnSurvivorsEquipped;

    private void Start()
	{
		DOVirtual.DelayedCall(.1f, () =>
		{
			FillInventory();
			RepairWeapons();
			AssignWeapons();
			GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CharacterPanel>().UpdateSurvivors();
		}).SetUpdate(true);
	}

	void FillInventory()
	{
		// Each pick is independent, so one weapon type can appear several times. A null pick stops
		// filling early and leaves fewer than amountToSpawn items.
		for (int i = 0; i < amountToSpawn; i++)
		{
			WeaponTypeSpecification newWeapon = possibleWeapons[UnityEngine.Random.Range(0, possibleWeapons.Length)];

			if (newWeapon == null)
				return;

			InventoryWeapon invWeapon = new InventoryWeapon(newWeapon, 0);

			inventory.AddToInventory(invWeapon, false);
		}
	}

	void RepairWeapons()
	{
		// Sorting by a random key and repairing the first amountToRepair items repairs distinct
		// random items. If the inventory holds fewer, all of them are repaired.
		List<IEquipable> equipablesOrderd = inventory.EquipablesInInventory.OrderBy(x => UnityEngine.Random.value).ToList();

		for (int i = 0; i < amountToRepair && i < equipablesOrderd.Count; i++)
		{
			(equipablesOrderd[i] as InventoryWeapon).Repair(true);
		}
	}

	void AssignWeapons()
	{
		SurvivorManager survivorManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorManager>();

		if (TakeRandomWeapons)
		{
			List<CharacterBehaviour> survivors = survivorManager.AliveSurvivorsInTeam.ToList();

			List<IEquipable> equipables = inventory.EquipablesInInventory.Where(t => !t.IsEquipped && (t as InventoryWeapon).IsRepaired).ToList();

			Debug.Log(equipables.Count);

			// Each pass gives one random weapon to the first remaining survivor, then removes
			// both. The loop ends when either list runs out, so 3 weapons and 5 survivors equip
			// the first 3 survivors.
			while (equipables.Count > 0)
			{
				if (survivors.Count == 0)
				{
					break;
				}

				CharacterBehaviour survivor = survivors[0];

				IEquipable equipable = equipables[UnityEngine.Random.Range(0, equipables.Count)];

				var weaponEquipable = (equipable as InventoryWeapon);
				weaponEquipable.Assign(survivor);

				Debug.Log("assigned " + weaponEquipable.BuildInformation.WeaponType.WeaponInformation.WeaponName + " to " + survivor.Character.Representation.Fullname);

				equipables.Remove(equipable);
				survivors.Remove(survivor);
			}
		}

		OnSurvivorsEquipped?.Invoke();
	}
}
