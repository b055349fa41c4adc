/*
 * Subscribes to the sibling CharacterBehaviour's ReceivedDamage in Start and unsubscribes in
 * OnDestroy. Each damage event returns early unless the character is completely damaged, and only
 * then goes through the inventory weapons assigned to that character.
 */
using System.Linq;
using UnityEngine;

public class DestroyInventoryWeaponOnDeath : MonoBehaviour
{
	[SerializeField]
	private Inventory weaponInventory;
	private CharacterBehaviour character;

	private void Start()
	{
		character = GetComponent<CharacterBehaviour>();
		character.ReceivedDamage += OnCharacterDamaged;
	}

	private void OnCharacterDamaged(IDamagable damagedCharacter, Damage damage)
	{
		if (!damagedCharacter.IsCompletelyDamaged)
		{
			return;
		}

		// ToArray takes a snapshot of the matches, so the loop does not enumerate the live
		// inventory collection.
		foreach (InventoryWeapon weapon in
			weaponInventory.EquipablesInInventory.OfType<InventoryWeapon>().Where(w => w.CharacterAssignedTo == character).ToArray())
		{
		}
	}

	private void OnDestroy()
	{
		if (character != null)
		{
			character.ReceivedDamage -= OnCharacterDamaged;
		}
	}
}
