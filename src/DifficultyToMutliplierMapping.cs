/*
 * Serializable mapping from a difficulty to a bonus multiplier and a name override.
 */
using UnityEngine;

[System.Serializable]
public struct DifficultyToMutliplierMapping {
    public Difficulty diff;
    public float bonusMultiplier;
    public string nameOverride;
}
