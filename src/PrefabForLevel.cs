/*
 * Prefab options with an amount for a given level.
 */
using UnityEngine;

[System.Serializable]
public struct PrefabForLevel {
    public GameObject[] Prefabs;
    public int amount;
    public int Level;
}
