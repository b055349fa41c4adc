/*
 * Saved form of a base item: item id, equipable id and upgrade flag.
 */
using System;


[Serializable]
public struct BaseItemSerialization {
    public string itemId;
    public string equipableId;
    public bool isUpgraded;
}
