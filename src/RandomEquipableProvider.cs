/*
 * Picks a random element of type T2 from a scriptable object list, using Unity's random generator
 * or a supplied one.
 */
using RandomNumberGeneration;
using UnityEngine;

public static class RandomEquipableProvider
{
    public static T2 RandomObject<T2>(AbstractScriptableObjectList list)
    {
        // The int overload of Range excludes its upper bound, so the index stays within 0 to
        // Length-1; an empty list makes the indexing throw.
        return list.Objects<T2>()[UnityEngine.Random.Range(0, list.Objects<T2>().Length)];
    }
    
    public static T2 RandomObject<T2>(AbstractScriptableObjectList list, RandomNumberGeneration.Random randomProvider)
    {
        return list.Objects<T2>()[randomProvider.Next(0, list.Objects<T2>().Length)];
    }
}
