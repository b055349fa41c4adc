/*
 * Spawns at most one lootable sign per wave, after the lootable house spawner reports it has
 * finished. Spawning is skipped during the tutorial, during the final wave, when no spawn points
 * are usable, or when the random roll fails. Usable points are the BillBoardSpawnPoints lying more
 * than mapTopPadding below the map's top edge, minus those with a lootable house just above them.
 * The map bounds are cached from MapGenerationCoordinator's resize event and stay at their default
 * until that event fires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using UnityEngine;

public class BillBoardSpawner : MonoBehaviour
{
    [SerializeField] private LootableSign[] lootableSigns;
    [SerializeField] private float mapTopPadding = 10;
    [SerializeField] LayerMask rayCheckMask;

    private MapGenerationCoordinator mapGeneration;
    private LootableHouseSpawner lootableHouseSpawner;
    private RandomNumberGeneration.Random randomForWave;

    private const float rayOffset = 0.5f;
    private const float rayLength = 0.5f;

    private RAGameManager gameManager;

    [SerializeField] float spawnChance = 0;

    private Bounds mapBounds;
    private List<BillBoardSpawnPoint> spawnPoints;

    private void Awake()
    {
        gameManager = RAGameManager.FindInstance();
        mapGeneration = GameObjectSingleton<MapGenerationCoordinator>.Instance;
        mapGeneration.MapResized += OnMapResized;
        lootableHouseSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootableHouseSpawner>();
        lootableHouseSpawner.FinishedSpawning += SpawnBillboard;
    }

    private void OnDestroy()
    {
        if (mapGeneration != null) mapGeneration.MapResized -= OnMapResized;
        if (lootableHouseSpawner != null) lootableHouseSpawner.FinishedSpawning -= SpawnBillboard;
    }


    private void OnMapResized(Bounds _mapBounds)
    {
        mapBounds = _mapBounds;
    }

    private void SpawnBillboard()
    {
        if (GameObjectSingleton<TutorialManager>.Instance.Active) return;

        // The seed is drawn before the final-wave check, so MapGeneratorRandomInstance advances
        // the same way whether or not the spawn goes ahead.
        randomForWave = new RandomNumberGeneration.Random(
            MapGeneratorRandomInstance.Next(0, Int32.MaxValue));

        if (GameObjectSingleton<FinalWaveController>.Instance.FinalWaveActivated) return;

        findPossibleSpawnPoints();

        if (spawnPoints.Count == 0) return;

        RemoveSpawnsInFrontOfLootableHouses();

        TrySpawnBillBoard();
    }

    public event Action SpawnedBillBoard;

    private void TrySpawnBillBoard()
    {
        var lootablesOfCurrentDay = lootableSigns.Where(t =>
            t.ExtraMission.DayAvailableFrom <= gameManager.WaveInfo.WaveNumber + 1).ToArray();

        if (spawnPoints.Count == 0 || lootablesOfCurrentDay.Length == 0) return;

        Vector3 spawnPoint =
            spawnPoints[MapGeneratorRandomInstance.Next(0, spawnPoints.Count)].transform
                .position;

        // A roll below spawnChance spawns: with spawnChance 0.3, a roll of 0.25 spawns a sign and
        // 0.3 returns.
        if (randomForWave.NextDouble() >= spawnChance)
            return;

        // The sign itself is chosen with the per-wave generator.
        Instantiate(lootablesOfCurrentDay[randomForWave.Next(0, lootablesOfCurrentDay.Length)],
            spawnPoint,
            Quaternion.identity);

        SpawnedBillBoard?.Invoke();
    }

    private void findPossibleSpawnPoints()
    {
        spawnPoints = FindObjectsOfType<BillBoardSpawnPoint>()
            .Where(t => t.transform.position.y < mapBounds.max.y - mapTopPadding).ToList();
    }

    private void RemoveSpawnsInFrontOfLootableHouses()
    {
        var invalidSpawnPoints = new List<BillBoardSpawnPoint>();
        foreach (var spawnPoint in spawnPoints)
        {
            // The ray starts rayOffset above the point and runs rayLength upward, so it checks the
            // band 0.5 to 1.0 units above the point.
            Vector2 origin = spawnPoint.transform.position + Vector3.up * rayOffset;

            var res = Physics2D.Raycast(origin, Vector3.up, rayLength, rayCheckMask);
            if (res)
            {
                var composite = res.collider.GetComponentInParent<CompositePrefab>();
                // The house is searched among inactive children too, so a composite holding a
                // disabled LootableHouse still blocks its spawn point.
                if (composite != null && composite.GetComponentInChildren<LootableHouse>(true) != null)
                    invalidSpawnPoints.Add(spawnPoint);
            }
        }

        // Points are collected first and removed after the loop, because the list cannot change
        // while it is being enumerated.
        spawnPoints.RemoveAll(t => invalidSpawnPoints.Contains(t));
    }
}
