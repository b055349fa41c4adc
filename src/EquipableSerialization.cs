/*
 * Saved form of an equipable: its id and upgrade flag.
 */
using System;


[Serializable]
public struct EquipableSerialization {
    public string equipableId;
    public bool isUpgraded;
}
