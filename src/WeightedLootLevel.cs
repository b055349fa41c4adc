/*
 * A map loot level and its weight among the levels offered at a progression value.
 */
using System;

[Serializable]
public struct WeightedLootLevel {
    public int Weight;
    public MapLootNiveu lootlevel;
}
