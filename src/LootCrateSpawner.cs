/*
 * Spawns special loot crates at scene CrateSpawnPoints when a wave starts, but only if
 * SpawnCrateThisWave was set beforehand; that wave consumes the flag. Each wave gets its own
 * generator, seeded from the map generator, which drives the chance roll and the crate's contents;
 * the map generator itself chooses the spawn point. The crate type follows the selected map's loot
 * level, and each spawned crate is announced through SpawnedCrate. Used points are destroyed so
 * they cannot be chosen again.
 */
using System;
using System.Linq;
using BitStrap;
using DG.Tweening;
using UnityEngine;
using Random = RandomNumberGeneration.Random;

public class LootCrateSpawner : AbstractTruckDistanceBasedSpawner
{
    [SerializeField] private LootableCrate cratePrefab;
    private RAGameManager gameManager;
    [SerializeField] private WorldLootCrateSpecification[] worldCrateTypes;
    private Random randomForWave;
    public event Action<LootableCrate> SpawnedCrate;
    private CrateSpawnPoint[] spawnPoints;
    public float SpawnChance { get; set; } = 1;
    public bool SpawnCrateThisWave { get; set; } = false;

    protected override void Awake()
    {
        base.Awake();
        gameManager = SingletonLookup.Instance.InstanceOfType<RAGameManager>();
        gameManager.WaveStarted += SpawnSpecialItemsForWave;
    }

    void SpawnSpecialItemsForWave(int wave)
    {
        if (!SpawnCrateThisWave)
        {
            return;
        }

        SpawnCrateThisWave = false;
        // The seed is drawn before the final-wave check, so the map generator advances even when
        // nothing spawns.
        randomForWave = new Random(MapGeneration.MapGeneratorRandomInstance.Next(0, int.MaxValue));
        if (FinalWaveController.Instance.FinalWaveActivated)
        {
            return;//No specials at the end
        }

        // Rare maps allow a second crate.
        int maxSpawns = 1;
        if (gameManager.MissionManager.SelectedMission is IMapMission maps)
        {
            if (maps.MapSettings.isRare)
            {
                maxSpawns++;
            }
        }

        for (int i = 0; i < maxSpawns; i++)
        {
            // The search is repeated on each pass; the point consumed in the previous pass was
            // destroyed and no longer shows up.
            findPossibleSpawnPoints();
            if (spawnPoints.Length == 0)
            {
                return;
            }

            CrateSpawnPoint chosenOne = null;
            
            // Priority points win whenever any exist; the other points are used only when none do.
            var preferedSpawnPoints = spawnPoints.Where(t => t.Priority).ToArray();
            if (preferedSpawnPoints.Length == 0)
            {
                chosenOne = spawnPoints[MapGeneration.MapGeneratorRandomInstance.Next(0, spawnPoints.Length)];
            }
            else
            {
                chosenOne = preferedSpawnPoints[MapGeneration.MapGeneratorRandomInstance.Next(0, preferedSpawnPoints.Length)];
            }
            

            var spawnPosition = chosenOne.transform.position;
            // The point is consumed before the chance roll, so a failed roll still uses it up.
            useSpawnPoint(chosenOne);

            // A failed roll ends the whole wave, not just this pass. With SpawnChance 0.7, a roll
            // of 0.8 spawns nothing and also skips the second crate on rare maps.
            if (randomForWave.NextDouble() >= SpawnChance)
            {
                return;
            }

            SpawnRandomCrateAtPosition(spawnPosition);
        }
    }

    /// <summary>
    /// Removes the point from the cached list and destroys the component immediately, so the next
    /// FindObjectsOfType call skips it; the GameObject itself stays.
    /// </summary>
    void useSpawnPoint(CrateSpawnPoint spawnPoint)
    {
        spawnPoints = spawnPoints.Where(s => s != spawnPoint).ToArray();
        DestroyImmediate(spawnPoint);
    }

    public LootableCrate SpawnRandomCrateAtPosition(Vector3 spawnPosition)
    {
        var typeToSpawn = determineTypeToSpawn();
        return SpawnCrateOfType(spawnPosition, typeToSpawn);
    }

    WorldLootCrateSpecification determineTypeToSpawn()
    {
        // Needs a map mission. worldCrateTypes needs five entries, indexed 0 to 4 from LOWEST up
        // to EXTRAORDINARY.
        var map = gameManager.MissionManager.SelectedMission as IMapMission;
        var lootLevel = map.MapSettings.lootNiveu;
        switch (lootLevel)
        {
            case MapLootNiveu.LOW:
                return worldCrateTypes[1];
            case MapLootNiveu.LOWEST:
                return worldCrateTypes[0];
            case MapLootNiveu.NORMAL:
                return worldCrateTypes[2];
            case MapLootNiveu.GOOD:
                return worldCrateTypes[3];
            case MapLootNiveu.EXTRAORDINARY:
                return worldCrateTypes[4];
        }

        // Loot levels outside the five cases fall back to the lowest crate type.
        return worldCrateTypes[0];
    }

    LootableCrate SpawnCrateOfType(Vector3 spawnPosition, WorldLootCrateSpecification typeToSpawn)
    {
        var loot = Instantiate(cratePrefab, spawnPosition, Quaternion.identity);
        // Contents are drawn from the wave generator, so a crate's loot follows the wave seed.
        typeToSpawn.SetupLootable(loot, randomForWave);

        SpawnedCrate?.Invoke(loot);

        return loot;
    }

    /// <summary>
    /// Takes the first cached point within the radius rather than a random one, using the list and
    /// generator left by the latest wave spawn. Returns null if no point is close enough.
    /// </summary>
    public LootableCrate SpawnRandomCrateAroundPosition(Vector3 around, float radius)
    {
        var point = spawnPoints.FirstOrDefault(s => Vector3.Distance(s.transform.position, around) <= radius);
        if (point == null)
        {
            return null;
        }

        var crate = SpawnRandomCrateAtPosition(point.transform.position);
        useSpawnPoint(point);

        return crate;
    }

    void findPossibleSpawnPoints()
    {
        spawnPoints = GameObject.FindObjectsOfType<CrateSpawnPoint>();

        // Drops points within 10 units of the truck spawn; the distance is measured on x and y
        // only.
        spawnPoints = spawnPoints.Where(s => Vector2.Distance(s.transform.position, truckSpawn.position) > 10).ToArray();
    }
}
