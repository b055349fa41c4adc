/*
 * Spawns the base class's prefabs only if a roll falls below chance, then removes this component
 * either way.
 */
using UnityEngine;

public class NestedPrefabWithChance : NestedPrefabWithPositionReset
{
    [SerializeField]
    private float chance;

    protected override void Awake()
    {
        if (MapGeneration.MapGeneratorRandomInstance.IsInitialized)
        {
            // The roll becomes a value between 0.00 and 1.00 in steps of 0.01, taken from the map
            // generator's random source once it is initialized and from UnityEngine.Random
            // otherwise. A chance of 0.5 passes only for rolls below 0.50.
            if (MapGeneration.MapGeneratorRandomInstance.Next(0,101)/100f < chance)
            {
                SpawnAllPrefabs();
            }
        }
        else if (Random.Range(0,101)/100f < chance)
        {
            SpawnAllPrefabs();
        }
        Destroy(this);
    }
}
