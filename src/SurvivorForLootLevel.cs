/*
 * Survivor option for a loot level: skins, prefab and food count.
 */
using System;
using UnityEngine;

[Serializable]
public struct SurvivorForLootLevel {
    public MapLootNiveu lootLevel;
    public AbstractScriptableObjectList availableSkins;
    public GameObject SurvivorPrefab;
    public int numberOfFood;
}
