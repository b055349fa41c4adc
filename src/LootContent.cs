/*
 * An amount of a loot prefab.
 */
using System;
using UnityEngine;

[Serializable]
public struct LootContent {
    public int amount;
    public GameObject loot;
}
