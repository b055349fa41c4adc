/*
 * Saved mod: bonus flag, factory id and its inputs.
 */
using System;

[Serializable]
public struct InventoryWeaponModSpec {
    public bool isBonusMod;
    public string modFactoryId;
    public WeaponModInput[] modInputs;
}
