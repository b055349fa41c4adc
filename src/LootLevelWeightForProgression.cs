/*
 * Weighted loot levels applying at a given progression value.
 */
using System;

[Serializable]
public struct LootLevelWeightForProgression {
    public WeightedLootLevel[] weightedLootLevels;
    public float forProgression;
}
