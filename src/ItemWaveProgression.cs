/*
 * Tunes per-wave loot: points map wave progress to a parts amount, with fractions for random
 * spawning and containers used.
 */
using UnityEngine;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "Item Wave Progression", fileName = "New ItemWaveProgression")]
public class ItemWaveProgression : ScriptableObject
{
    public ProgressionPoint[] progressionInfo;

    public float randomSpawnPercentage;

    public float containersUsedPercentage;

    [System.Serializable]
    public struct ProgressionPoint
    {
        public float progress;
        public float availableAmount;
    }
}
