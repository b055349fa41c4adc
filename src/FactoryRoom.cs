/*
 * A room of the factory in the final wave, placed with the map. Its children hold what the room's
 * event uses (spawners, alarm, machines, door); survivors who enter it appear at its spawn point.
 */
using UnityEngine;

public class FactoryRoom : MonoBehaviour
{
    [SerializeField] private Transform spawnPoint;

    public Vector3 SpawnPosition => spawnPoint != null ? spawnPoint.position : transform.position;
}
