/*
 * The extension form of SpawnPrefabsInRadius.ExplodeObjectToRandomPosition: throws an object from a
 * position to a random point within the radius around it.
 */
using UnityEngine;

public static class ExplodeObjectExtension
{
    public static void ExplodeObjectToRandomPosition(this GameObject instance, Vector3 position, float radius = 3f, bool immediate = false)
    {
        SpawnPrefabsInRadius.ExplodeObjectToRandomPosition(instance, position, radius, immediate);
    }
}
