/*
 * Counts weapon repairs done by the player in the tracked inventory once a wave has begun. Weapons
 * get a WeaponRepaired handler when added and lose it when removed. trackedWeapons keeps the
 * hooked weapons so StopTracking can unhook them. StartTracking clears that list before hooking
 * the inventory.
 */
using System.Collections.Generic;
using UnityEngine;

public class RepairedWeaponsRatingPoints : AbstractRunRatingPoints {
    private readonly List<InventoryWeapon> trackedWeapons = new List<InventoryWeapon>();
    private const string persistencyKey = "repaired_weapons_count";

    [SerializeField]
    private Inventory weaponInventory;
    [SerializeField]
    private int pointsPerWeapon;

    public override int Value { get { return Count*pointsPerWeapon; }}

    public override int Count {
        get { return RunRatingStatsFactory.Instance.LoadStat(persistencyKey); }
    }

    public override void StartTracking() {
        trackedWeapons.Clear();
        weaponInventory.ItemAdded += OnItemAdded;
        weaponInventory.ItemRemoved += OnItemRemoved;
    }

    private void OnItemRemoved(IEquipable equipable) {
        var weapon = equipable as InventoryWeapon;
        if (weapon == null) {
            return;
        }

        weapon.WeaponRepaired -= OnWeaponRepaired;
        trackedWeapons.Remove(weapon);
    }

    private void OnItemAdded(IEquipable equipable, bool systemAdd) {
        var weapon = equipable as InventoryWeapon;
        if (weapon == null) {
            return;
        }

        // Weapons already in the inventory before StartTracking never get this handler.
        weapon.WeaponRepaired += OnWeaponRepaired;
        trackedWeapons.Add(weapon);
    }

    private void OnWeaponRepaired(InventoryWeapon inventoryWeapon, bool bySystem)
    {
        // Repairs made by the system are not counted, but they still end tracking of the weapon.
        if (!bySystem)
        {
            var waveInfo = RAGameManager.FindInstance().WaveInfo;
            // With no wave info or a wave number of 0, the repair is not counted. The early return
            // also keeps the weapon in trackedWeapons.
            if(waveInfo == null || waveInfo.WaveNumber == 0)
            { return; }
            RunRatingStatsFactory.Instance.SaveStat(persistencyKey, Count + 1);
        }
        
        inventoryWeapon.WeaponRepaired -= OnWeaponRepaired;
        trackedWeapons.Remove(inventoryWeapon);
    }

    public override void StopTracking() {
        if (weaponInventory != null) {
            weaponInventory.ItemAdded -= OnItemAdded;
            weaponInventory.ItemRemoved -= OnItemRemoved;
        }

        foreach (var trackedWeapon in trackedWeapons) {
            trackedWeapon.WeaponRepaired -= OnWeaponRepaired;
        }
    }
}
