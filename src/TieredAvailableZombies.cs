/*
 * An asset that holds an array of ZombieSpawn entries; it is set in the inspector and read-only
 * from code.
 */
using UnityEngine;

public class TieredAvailableZombies : ScriptableObject
{
    [SerializeField]
    private ZombieSpawn[] availableZombies;

    public ZombieSpawn[] AvailableZombies
    {
        get { return availableZombies; }
    }
}
