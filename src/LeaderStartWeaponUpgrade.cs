/*
 * Leader buff that, at the very start of a run, gives the leader a newly created and repaired
 * weapon of the configured type and detaches the weapons that character already had. Disabling
 * does nothing, so the weapon stays once it is given.
 */
using System;
using System.Linq;
using UnityEngine;

public class LeaderStartWeaponUpgrade : AbstractCharacterBoostEffect
{
	public override string Description
	{
		get
		{
			return string.Format(Loca.Get(this.description), Array.Empty<object>());
		}
	}

	public override void ActivateBoostForCharacter(CharacterBehaviour character)
	{
		// Skipped after the first wave, when any weapon in the inventory is assigned to nobody, or
		// when the parts balance amount is not zero.
		if (RAGameManager.FindInstance().WaveInfo.WaveNumber > 1 || this.weaponInventory.EquipablesInInventory.OfType<InventoryWeapon>().Any((InventoryWeapon w) => w.CharacterAssignedTo == null) || GameBalance.Instance.PartsBalance.Amount != 0f)
		{
			return;
		}
		foreach (IEquipable equipable in this.weaponInventory.EquipablesInInventory)
		{
			InventoryWeapon inventoryWeapon = equipable as InventoryWeapon;
			// Only weapons assigned to this character are detached; other survivors keep theirs.
			if (inventoryWeapon != null && !(inventoryWeapon.CharacterAssignedTo != character))
			{
				inventoryWeapon.Detach();
			}
		}
		InventoryWeapon startWeapon = new InventoryWeapon(this.weapon, 0);
		this.weaponInventory.AddToInventory(startWeapon, true);
		// The weapon is added to the inventory first, then repaired and assigned to the leader.
		startWeapon.Repair(true);
		startWeapon.Assign(character);
	}

	public override void DisableBoostForCharacter(CharacterBehaviour character)
	{
	}

	[SerializeField]
	private string description;

	[SerializeField]
	private WeaponTypeSpecification weapon;

	[SerializeField]
	private Inventory weaponInventory;
}
