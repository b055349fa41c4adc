/*
 * Loot a lootable can hold: the prefab, how many of it one draw gives, and the draw's weight.
 */
using System;
using UnityEngine;

[Serializable]
public struct WeightedLoot {
    public int Weight;
    public int Amount;
    public GameObject Prefab;
}
