/*
 * Survivor health bar display modes, and a pairing of an inventory weapon with a survivor.
 */
using UnityEngine;

[System.Serializable]
public enum SurvivorHealthBarMode {
    health_compact,
    health_detailed,
    health_expandable
}

public struct SurvivorToWeapon {
    public InventoryWeapon weapon;
    public CharacterBehaviour survivor;
}
