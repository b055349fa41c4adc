/*
 * Extension form of SpawnPrefabsInRadius.ExplodeObjectToRandomPosition: places the object at a
 * position and makes it jump to a random reachable point within the radius around it.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void ExplodeObjectToRandomPosition(this GameObject instance, Vector3 position, float radius = 1f, bool immediate = false)
    {
        SpawnPrefabsInRadius.ExplodeObjectToRandomPosition(instance, position, radius, immediate);
    }
}
