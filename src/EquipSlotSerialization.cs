/*
 * Saved form of an equip slot: unlock flag and equipped equipable id.
 */
using System;


[Serializable]
public struct EquipSlotSerialization {
    public bool isUnlocked;
    public string equipableId;
}
