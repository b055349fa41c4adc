/*
 * Saved inventory weapon: weapon and character ids, mod specs, level and repaired flag.
 */
using System;


[Serializable]
public struct InventoryWeaponSerialization {
    public string weaponId;
    public string characterId;
    public InventoryWeaponModSpec[] modSpecs;
    public int weaponLevel;
    public bool isRepaired;
}
