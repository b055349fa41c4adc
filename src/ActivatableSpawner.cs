/*
 * Places randomly chosen activatable prefabs at randomly chosen spawn points and keeps the spawned
 * IActivatable components so they can be found by identifier. Start spawns three. Each spawn picks
 * a prefab with chance proportional to its weight, then removes that prefab and that spawn point
 * so neither is used again. Once either list runs empty, further spawns do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActivatableSpawner : MonoBehaviour, IActivatableList
{
    [SerializeField]
    private List<ActivatableWeight> possibleActivatables;
    [SerializeField]
    private List<Transform> possibleSpawnPositions;

    readonly private List<IActivatable> activatables = new List<IActivatable>();

    /// <summary>
    /// Returns a copy, so callers can't change the internal list.
    /// </summary>
    public IActivatable[] Activatables => activatables.ToArray();

    public IActivatable ActivatableWithId(string id)
    {
        // Returns null when no spawned activatable has this identifier.
        return activatables.FirstOrDefault(a => a.Identifier == id);
    }

    void Start()
    {
        Spawn(3);
    }

    public void Spawn(int num)
    {
        for(var i = 0; i < num; i++)
        {
            SpawnRandom();
        }
    }

    void SpawnRandom()
    {
        if(possibleActivatables.Count == 0 || possibleSpawnPositions.Count == 0)
        {
            return;
        }

        // Each prefab is repeated weight times, so with weights 1 and 3 the second prefab is
        // picked with chance 3 in 4.
        var possibilities = possibleActivatables.SelectMany(a => Enumerable.Repeat(a.activatablePrefab, a.weight)).ToArray();

        var activatableToSpawn = possibilities[UnityEngine.Random.Range(0, possibilities.Length)];
        // RemoveAll drops every entry holding this prefab, so the same prefab is never spawned
        // twice.
        possibleActivatables.RemoveAll(a => a.activatablePrefab == activatableToSpawn);

        var spawnPos = possibleSpawnPositions[UnityEngine.Random.Range(0, possibleSpawnPositions.Count)];
        possibleSpawnPositions.Remove(spawnPos);

        var go = Instantiate(activatableToSpawn, transform, false);
        go.transform.position = spawnPos.position;
        // The marker is destroyed only after its position has been copied to the new object.
        Destroy(spawnPos.gameObject);

        var activatable = go.GetComponent<IActivatable>();
        activatables.Add(activatable);
    }

    [Serializable]
    public struct ActivatableWeight
    {
        public GameObject activatablePrefab;
        public int weight;
    }
}
