/*
 * Hands subclasses the truck spawn transform: Awake subscribes to the map generation coordinator's
 * survivor-spawn event, the handler stores the transform in truckSpawn, and OnDestroy
 * unsubscribes.
 */
using MapGeneration;
using UnityEngine;

public abstract class AbstractTruckDistanceBasedSpawner : MonoBehaviour
{
    MapGenerationCoordinator instance;
    protected Transform truckSpawn;

    protected virtual void Awake()
    {
        instance = GameObjectSingleton<MapGenerationCoordinator>.Instance;
        instance.SurvivorSpawnDetermined += setTruckSpawn;
    }

    void OnDestroy()
    {
        if (instance != null)
        {
            instance.SurvivorSpawnDetermined -= setTruckSpawn;
        }
    }

    void setTruckSpawn(Transform trans)
    {
        truckSpawn = trans;
    }
}
