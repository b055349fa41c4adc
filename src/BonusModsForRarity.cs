/*
 * Per-rarity count of bonus mods, with an InUse flag that says whether the entry applies.
 */
using UnityEngine;

[System.Serializable]
public struct BonusModsForRarity {
    public Rarity Rarity;
    public int BonusMods;

    [Tooltip("If False it should be ignored, rests on prefab")]
    public bool InUse;
}
