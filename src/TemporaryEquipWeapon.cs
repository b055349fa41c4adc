/*
 * Gives every alive survivor in the team a new weapon of one type for the current wave and later
 * restores the weapons they held. EquipToAll records the weapon each survivor had, removes it from
 * the inventory, and assigns the new one. UnEquipALl detaches and removes the temporary weapons,
 * then puts back and reassigns the recorded ones. It uses the lists that EquipToAll fills and does
 * nothing if EquipToAll has not run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TemporaryEquipWeapon : MonoBehaviour
{
    private List<SurvivorToWeapon> survivorsandWeapons;
    [SerializeField] private Inventory weaponInventory;
    private List<InventoryWeapon> weapons;
    [SerializeField] private WeaponTypeSpecification weaponToEquip;

    public void EquipToAll()
    {
        var waveNum = RAGameManager.FindInstance().WaveInfo.WaveNumber;
        weapons = new List<InventoryWeapon>();
        survivorsandWeapons = new List<SurvivorToWeapon>();
        var survivors = GameObjectSingleton<SurvivorManager>.Instance.AliveSurvivorsInTeam;
        foreach (var s in survivors)
        {
            // The weapon is created for the current wave number and repaired before it joins the
            // inventory.
            var weapon = new InventoryWeapon(weaponToEquip, waveNum);
            weapon.Repair(true);
            weaponInventory.AddToInventory(weapon);
            weapons.Add(weapon);

            // Finds the weapon already assigned to this survivor; the new weapon is not assigned
            // yet, so it cannot be picked here.
            var toReplace = weaponInventory.EquipablesInInventory.OfType<InventoryWeapon>()
                .FirstOrDefault(t => t.CharacterAssignedTo == s);
            var pair = new SurvivorToWeapon {weapon = toReplace, survivor = s};
            toReplace?.Detach();

            weaponInventory.RemoveFromInventory(toReplace);
            survivorsandWeapons.Add(pair);

            weapon.Assign(s);
        }
    }

    public void UnEquipALl()
    {
        if (weapons == null) return;
        foreach (var w in weapons)
        {
            w.Detach();
            weaponInventory.RemoveFromInventory(w);
        }

        foreach (var p in survivorsandWeapons)
        {
            // Survivors who had no weapon before are skipped.
            if (p.weapon == null) continue;
            weaponInventory.AddToInventory(p.weapon);
            p.weapon.Assign(p.survivor);
        }
    }
}
