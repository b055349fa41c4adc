/*
 * Saved item slot: unlock flag, equipped item id and equipable id.
 */
using System;
using UnityEngine;

[Serializable]
public struct ItemSlotSerialization {
    public bool isUnlocked;
    public string equippedItemId;
    public string equipableId;
}
