/*
 * Marks a place for lurking zombies, with a spawn radius and an active flag that can be switched
 * off.
 */
using MapGeneration;
using UnityEngine;

public class InitialLurkingZombieSpawnpoint : MonoBehaviour
{
    public bool IsActive
    {
        get => isActive;
        set => isActive = value;
    }

    public float SpawnRadius => spawnRadius;

    [SerializeField] bool isActive = true;
    [SerializeField] float spawnRadius;
}
