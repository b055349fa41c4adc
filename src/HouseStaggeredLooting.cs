/*
 * Releases a lootable house's contents gradually as its looting progress rises. The progress range
 * 0 to 1 is split into one equal slice per contained prefab. Each time progress crosses another
 * slice boundary, the first remaining prefab is removed from the house and thrown out below the
 * house's position.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseStaggeredLooting : MonoBehaviour
{
    float minYDistance = 1f;
    float maxYDistance = 1.5f;
    float xVariance = 2f;

    private LootableHouse lootHouse;
    private Transform myTransform;
    private float intervalSize;
    private float lastProgress = 0f;

    // Start is called before the first frame update
    void Start()
    {

        myTransform = transform;

        lootHouse = GetComponent<LootableHouse>();
        if(lootHouse == null)
        {
            Destroy(this);
            return;
        }
        // With 4 prefabs, each slice is 0.25 of progress.
        intervalSize = 1f / lootHouse.ContainedPrefabs.Length;
    }

    // Update is called once per frame
    void Update()
    {

        if(lootHouse.Progress < (lastProgress + intervalSize)) {
            return;
        }
        // Several slices can pass in one frame. Example: progress jumps from 0 to 0.6 with slices
        // of 0.25, so two prefabs are thrown and lastProgress becomes 0.5.
        int multiplier = Mathf.FloorToInt((lootHouse.Progress - lastProgress) / intervalSize);

        for (int i = 0; i < multiplier; i++)
        {
            SpitRandomLoot();
        }

        lastProgress = lastProgress + (multiplier * intervalSize);
    }


    private void SpitRandomLoot()
    {
        // Leaves the last prefab in the house instead of throwing it.
        if (lootHouse.ContainedPrefabs.Length <= 1)
        {
            return;
        }
        
        var random = lootHouse.ContainedPrefabs[0];

        var lists = new List<GameObject>(lootHouse.ContainedPrefabs);
        lists.RemoveAt(0);
        // The shortened array is written back, so the house no longer holds the thrown prefab.
        lootHouse.ContainedPrefabs = lists.ToArray();

        if (random == null)
        {
            return;
        }
        
        var p = Instantiate(random, lootHouse.Position, Quaternion.identity);
        var spitLoc = lootHouse.Position;
        // The landing spot is 1 to 1.5 units below the house and up to 1 unit to either side.
        spitLoc.y -= Random.Range(minYDistance, maxYDistance);
        spitLoc.x += Random.Range(-xVariance / 2f, xVariance / 2f);
        SpawnPrefabsInRadius.ExplodeObjectTo(p.transform, lootHouse.Position, spitLoc);
    }
}
