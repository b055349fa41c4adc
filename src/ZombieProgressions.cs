/*
 * A ScriptableObject holding three lists of progression definitions: regular, night and final
 * wave. Each definition pairs a required threat iteration with weighted zombie spawns. The asset
 * only stores data; no selection logic lives here.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "WaveProgression", menuName = "Zombies/Progressions", order = 1)]
public class ZombieProgressions : ScriptableObject
{
    [SerializeField]
    private ZombieProgressionDefinition[] progressionDefinition;

    [SerializeField]
    private ZombieProgressionDefinition[] nightProgressionDefinition;

    [SerializeField]
    private ZombieProgressionDefinition[] finalWaveProgressionDefinition;

    public ZombieProgressionDefinition[] ProgressionDefinition
    {
        get => progressionDefinition;
        set => progressionDefinition = value;
    }

    public ZombieProgressionDefinition[] NightProgressionDefinition
    {
        get => nightProgressionDefinition;
        set => nightProgressionDefinition = value;
    }

    public ZombieProgressionDefinition[] FinalWaveProgressionDefinition
    {
        get => finalWaveProgressionDefinition;
        set => finalWaveProgressionDefinition = value;
    }

    /// <summary>
    /// Serializable so that array entries can be edited in the inspector.
    /// </summary>
    [Serializable]
    public struct ZombieProgressionDefinition
    {
        public int RequiredThreatIteration;
        public ZombieSpawn[] WeightedZombies;
    }
}
