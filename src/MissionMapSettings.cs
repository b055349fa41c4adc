/*
 * Per-mission map settings: loot, threat and size levels, an exact size vector, a seed and a
 * rarity flag.
 */
using UnityEngine;

[System.Serializable]
public struct MissionMapSettings {
    public MapLootNiveu lootNiveu;
    public MapThreatLevel threatLevel;
    public MapSize size;
    public Vector2Int sizeVector;
    public int seed;
    public bool isRare;
}
