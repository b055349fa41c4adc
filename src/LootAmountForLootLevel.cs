/*
 * Pairs an amount with a map loot level.
 */
using UnityEngine;

[System.Serializable]
public struct LootAmountForLootLevel {
    public int Amount;
    public MapLootNiveu mapLootNiveu;
}
