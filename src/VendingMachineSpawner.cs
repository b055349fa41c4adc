/*
 * Places vending machines on the map once the lootable houses have finished spawning. It waits for
 * that event, then gathers every spawn point in the scene. Forced points always get a machine. The
 * rest are filtered to those away from the truck spawn and not blocking a house, and then sampled
 * randomly for a limited number of attempts. Spawn points that got no machine are destroyed
 * afterwards, while used ones stay in the scene. Each machine receives the current price reduction
 * and is announced through the spawn event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using RandomNumberGeneration;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class VendingMachineSpawner : MonoBehaviour
{
    public event Action<VendingMachine> SpawnedVendingMachine;
    [SerializeField] private VendingMachine[] vendingPrefabs;
    [SerializeField] private LayerMask rayCheckMask;

    /// <summary>
    /// Probability of each spawn attempt, combined with AdditionalSpawnChance; for example, 0.25 +
    /// 0.1 gives a 35% chance per attempt.
    /// </summary>
    [field: SerializeField] public float BaseSpawnChance { get; set; } = .25f;

    private LootableHouseSpawner lootableHouseSpawner;
    private Transform truckSpawn;
    private Random randomForWave;
    public float AdditionalSpawnChance = 0.0f;
    /// <summary>
    /// Copied onto every machine when it is instantiated, so changing it later does not affect
    /// machines already placed.
    /// </summary>
    public float PriceReduction = 0.0f;
    
    /// <summary>
    /// The house check casts upward from 0.5 to 1.0 units above each spawn point.
    /// </summary>
    private const float rayOffset = 0.5f;
    private const float rayLength = 0.5f;

    private List<VendingMachineSpawnPoint> allSpawnPoints;
    /// <summary>
    /// Points that received a machine; these are the only points kept when the others are destroyed
    /// at the end.
    /// </summary>
    private List<VendingMachineSpawnPoint> UsedSpawnPoints;
    
    
    private void Awake()
    {
        lootableHouseSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootableHouseSpawner>();
        
        // The truck position must arrive before houses finish spawning, because the distance
        // filter reads it.
        GameObjectSingleton<MapGenerationCoordinator>.Instance.SurvivorSpawnDetermined += setTruckSpawn;
        lootableHouseSpawner.FinishedSpawning += SpawnSpecialItems;
    }

    private void setTruckSpawn(Transform trans)
    {
        truckSpawn = trans;
    }
    

    private void SpawnSpecialItems()
    {
        if (GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            return;
        }

        // Seeded from the map generator's random source, so the chance rolls and prefab choices
        // are reproducible for a given map seed.
        randomForWave = new Random(MapGeneratorRandomInstance.Next(0, int.MaxValue));
       
        // The final wave returns after seeding but before any points are collected, so no machines
        // and no point cleanup happen on that map.
        if (GameObjectSingleton<FinalWaveController>.Instance.FinalWaveActivated)
        {
            return;
        }

        allSpawnPoints = FindObjectsOfType<VendingMachineSpawnPoint>().ToList();
        UsedSpawnPoints = new List<VendingMachineSpawnPoint>();
        
        if (allSpawnPoints.Count == 0)
        {
            return;
        }
        
        var remainingSpawnPoints = new List<VendingMachineSpawnPoint>(allSpawnPoints);

        // Forced points are handled before the distance and house filters, so they can sit near
        // the truck or in front of a house.
        SpawnForcedSpawns(remainingSpawnPoints);
        if (remainingSpawnPoints.Count == 0)
        {
            return;
        }

        // Uses 2D distance, so depth is ignored; only points more than 10 units from the truck
        // spawn remain.
        remainingSpawnPoints = remainingSpawnPoints.Where(s => Vector2.Distance(s.transform.position, truckSpawn.position) > 10f).ToList();
        
        RemoveSpawnsInFrontOfLootableHouses(remainingSpawnPoints);
        
        // Each attempt removes its chosen point, so no point is tried twice; with spawnAttempts =
        // 1 at most one non-forced machine appears.
        for (var i = 0; remainingSpawnPoints.Count > 0 && i < spawnAttempts; i++)
        {
            // The point is chosen with the map generator's random source, while the spawn chance
            // below uses the per-wave source.
            var spawnPoint = remainingSpawnPoints[MapGeneratorRandomInstance.Next(0, remainingSpawnPoints.Count)];
            var spawnPosition = spawnPoint.transform.position;
            
            if (randomForWave.NextDouble() < BaseSpawnChance + AdditionalSpawnChance)
            {
                UsedSpawnPoints.Add(spawnPoint);
                SpawnMachineAtPos(spawnPosition);
            }
            else
            {
                Destroy(spawnPoint);
            }
            
            remainingSpawnPoints.Remove(spawnPoint);
        }
        
        // Every point that was not used, including filtered and forced-out ones, has its
        // GameObject removed here.
        foreach (var point in allSpawnPoints.Where(t => !UsedSpawnPoints.Contains(t)))
        {
            Destroy(point.gameObject);
        }
    }

    public void SpawnForcedSpawns(List<VendingMachineSpawnPoint> spawnPoints)
    {
        var forcedSpawns = spawnPoints.Where(t => t.ForceSpawn).ToList();
        foreach (var spawn in forcedSpawns.ToList())
        {
            SpawnMachineAtPos(spawn.transform.position);
            UsedSpawnPoints.Add(spawn);
            spawnPoints.Remove(spawn);
        }
    }

    
    /// <summary>
    /// Depends on randomForWave, which is only created inside SpawnSpecialItems, to choose one of
    /// vendingPrefabs with equal weight.
    /// </summary>
    public VendingMachine SpawnMachineAtPos(Vector3 spawnPosition)
    {
        var index = randomForWave.Next(0, vendingPrefabs.Length);
        var vend = Instantiate(vendingPrefabs[index], spawnPosition, Quaternion.identity);
        vend.PriceReduction = PriceReduction;
        SpawnedVendingMachine?.Invoke(vend);
        return vend;
    }

    private void RemoveSpawnsInFrontOfLootableHouses(List<VendingMachineSpawnPoint> spawnPoints)
    {
        var invalidSpawnPoints = new List<VendingMachineSpawnPoint>();

        foreach (var spawn in spawnPoints)
        {
            // Only colliders on rayCheckMask are hit; a hit counts only if its owning composite
            // prefab contains a LootableHouse.
            var hit = Physics2D.Raycast(spawn.transform.position + Vector3.up * rayOffset, Vector3.up, rayLength, rayCheckMask);
            if (hit)
            {
                var composite = hit.collider.GetComponentInParent<CompositePrefab>();
                
                if (composite != null)
                {
                    // The true argument also searches inactive children, so a house that is
                    // currently disabled still blocks the point.
                    var lootableHouse = composite.GetComponentInChildren<LootableHouse>(true);
                    if(lootableHouse != null)
                        invalidSpawnPoints.Add(spawn);
                }
            }
        }

        // Removal is collected first and done afterwards, because the list cannot be changed while
        // the loop above iterates over it.
        spawnPoints.RemoveAll(t => invalidSpawnPoints.Contains(t));
    }

    [SerializeField] private int spawnAttempts = 1;
}
