/*
 * Places lootable houses at reachable front-facing spots once the map has loaded and its
 * pathfinding graph has been scanned, then raises FinishedSpawning. Start subscribes to the map
 * coordinator, and its load event arms a one-shot subscription to the graph scan whose handler
 * runs SpawnHouses. SpawnHouses filters the candidate spots and derives a house count from the
 * mission's loot level. It then drops spots blocked by a neighbouring composite prefab and fills
 * random spots with houses whose crate type is picked by weight. A leftover spot may then get one
 * secret house, and all random choices draw from MapGeneratorRandomInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using UnityEngine;

public class LootableHouseSpawner : MonoBehaviour
{
    private RAGameManager gamemanager;
    [SerializeField]
    private GameObject lootableHousePrefab;
    private MapGenerationCoordinator mapGen;
    [SerializeField]
    private LayerMask mask;
    [SerializeField]
    private WorldLootCrateSpecification secretCrateSpecification;
    [SerializeField]
    private GameObject secretLootableHousePrefab;
    [SerializeField]
    private WorldLootCrateSpecification[] worldCrateTypes;
    /// <summary>
    /// Raised when spawning ends, including the early return when no candidate spot exists.
    /// </summary>
    public event Action FinishedSpawning;

    /// <summary>
    /// Optional two-element min/max range for an extra house multiplier, read once per spawn and
    /// then replaced.
    /// </summary>
    public float[] AdditionalHouseMultiplierFactorMinMax { get; set; }

    private void Start()
    {
        gamemanager = RAGameManager.FindInstance();
        mapGen = GameObjectSingleton<MapGenerationCoordinator>.Instance;
        mapGen.MapDoneLoading += OnMapDoneLoading;
    }

    private void OnDestroy()
    {
        if (mapGen != null)
        {
            mapGen.MapDoneLoading -= OnMapDoneLoading;
        }
    }

    private void OnMapDoneLoading()
    {
        // Removing before adding keeps a repeated map load from registering the handler twice.
        GameObjectSingleton<GraphUpdateManager>.Instance.GraphScanned -= OnGraphScanned;
        GameObjectSingleton<GraphUpdateManager>.Instance.GraphScanned += OnGraphScanned;
    }

    private void OnGraphScanned()
    {
        // Unsubscribing here means houses spawn only for the first scan after a map load.
        GameObjectSingleton<GraphUpdateManager>.Instance.GraphScanned -= OnGraphScanned;
        SpawnHouses();
    }

    private void SpawnHouses()
    {
        var entryPoint = GameObjectSingleton<MapGenerationCoordinator>.Instance.SurvivorSpawnPoint;
        // A candidate spot must be reachable from the survivor spawn point and must not belong to
        // a border tile.
        List<DestroyIfNotFrontFacing> frontFacingObjectPositions =
            FindObjectsOfType<DestroyIfNotFrontFacing>()
                .Where(t =>
                    t.transform.IsReachableFrom(entryPoint.position))
                .Where(t =>
                    t.transform.GetComponentInParent<BorderTileFlag>() == null).ToList();

        if(GameObjectSingleton<TutorialManager>.Instance.Active)
        {
            // In the tutorial, only spots whose parent composite prefab carries a tutorial house
            // marker remain.
            frontFacingObjectPositions = frontFacingObjectPositions.Where(t => TutorialHouseSpawnMarker.ContainsMarker(t.GetComponentInParent<CompositePrefab>().transform, false)).ToList();
        }

        if (frontFacingObjectPositions.Count == 0)
        {
            FinishedSpawning?.Invoke();
            return;
        }

        int amount = 0;

        var oMission = gamemanager.MissionManager.SelectedMission as IMapMission;
        // Base house count per loot level; a level not listed leaves amount at 0, so no regular
        // houses spawn.
        switch (oMission.MapSettings.lootNiveu)
        {
            case MapLootNiveu.LOWEST:
                amount = 2;
                break;
            case MapLootNiveu.LOW:
                amount = 3;
                break;
            case MapLootNiveu.NORMAL:
                amount = 5;
                break;
            case MapLootNiveu.GOOD:
                amount = 6;
                break;
            case MapLootNiveu.EXTRAORDINARY:
                amount = 7;
                break;
        }

        if (AdditionalHouseMultiplierFactorMinMax != null && AdditionalHouseMultiplierFactorMinMax.Length == 2)
        {
            // The count is scaled by 1 plus a random factor from the range and truncated; e.g. 5
            // houses with a factor of 0.3 gives (int)6.5 = 6.
            amount = (int)(amount * (1 + MapGeneratorRandomInstance.Next(AdditionalHouseMultiplierFactorMinMax[0], AdditionalHouseMultiplierFactorMinMax[1])));
        }

        // Resets the range to a new two-element array, so the previous range is not applied again
        // on a later spawn.
        AdditionalHouseMultiplierFactorMinMax = new float[2];

        if (oMission.MapSettings.isRare)
        {
            // Rare missions double the count after the multiplier, e.g. 6 becomes 12.
            amount = amount * 2;
        }

        List<DestroyIfNotFrontFacing> validFrontPositions = new List<DestroyIfNotFrontFacing>();
        foreach (var t in frontFacingObjectPositions)
        {
            CompositePrefab houseCompositePrefab = t.GetComponentInParent<CompositePrefab>();
            var myHouseWorldRect = houseCompositePrefab.GetComponent<RectTransform>().GetWorldRect();
            float posX = myHouseWorldRect.width;
            float posY = t.GetComponent<RectTransform>().GetWorldRect().height;
            // Tests a box just below the spot, 70% of the house width wide and half the spot
            // height tall, for masked colliders belonging to a different composite prefab; any
            // such hit marks the spot as blocked.
            var compPrefabs = Physics2D.OverlapBoxAll(t.transform.position - Vector3.up * posY, new Vector2(posX * 0.7f, posY / 2), 0, mask).Select(c => c.GetComponentInParent<CompositePrefab>()).Where(c => c != null && houseCompositePrefab != c.GetComponentInParent<CompositePrefab>());
            if (compPrefabs.Count() == 0)
            {
                validFrontPositions.Add(t);
            }
        }
        frontFacingObjectPositions = validFrontPositions;

        // A separate generator seeded from the shared one is used for loot setup, and the secret
        // house reuses it.
        var random = new RandomNumberGeneration.Random(MapGeneratorRandomInstance.Next(0, int.MaxValue));
        for (var i = 0; i < amount; i++)
        {
            // Stops early when there are fewer free spots than houses.
            if (frontFacingObjectPositions.Count == 0)
            {
                break;
            }
            var randomIndex = MapGeneratorRandomInstance.Next(0, frontFacingObjectPositions.Count);
            var gameObject = Instantiate(lootableHousePrefab, frontFacingObjectPositions[randomIndex].transform);
            gameObject.transform.localPosition = Vector3.zero;
            var lootableHouse = gameObject.GetComponent<LootableHouse>();
            var type = determineTypeToSpawn();

            if (GameObjectSingleton<TutorialManager>.Instance.Active) { 
                // Tutorial houses take fixed prefabs from their marker instead of rolled loot; the
                // crate type is still drawn, so the shared random sequence advances as usual.
                lootableHouse.ContainedPrefabs = lootableHouse.GetComponentInParent<TutorialHouseSpawnMarker>().ForcedPrefabs;
            }
            else
            {
                type.SetupLootable(lootableHouse, random);
            }
            // Removing the used spot keeps two houses off one spot and leaves only unused spots
            // for the secret house.
            frontFacingObjectPositions.RemoveAt(randomIndex);
        }

        spawnSecretLootableHouse(frontFacingObjectPositions, random);

        FinishedSpawning?.Invoke();
    }

    private void spawnSecretLootableHouse(List<DestroyIfNotFrontFacing> houseSpawnPoints, RandomNumberGeneration.Random houseSeedGenerator)
    {
        // Returns with nothing spawned when all spots are used; the caller still raises
        // FinishedSpawning.
        if (houseSpawnPoints.Count == 0)
        {
            return;
        }

        // The secret house is spawned only when this draw is below 0.5.
        if (MapGeneratorRandomInstance.Next() >= 0.5)
        {
            return;
        }

        int randomIndex = MapGeneratorRandomInstance.Next(0, houseSpawnPoints.Count);
        GameObject gameObject = Instantiate(secretLootableHousePrefab, houseSpawnPoints[randomIndex].transform);
        gameObject.transform.localPosition = Vector3.zero;
        // The LootableHouse is looked up among children, inactive ones included, while
        // SecretLootable is taken from the root object.
        LootableHouse houseLootable = gameObject.GetComponentInChildren<LootableHouse>(true);
        SecretLootable imposterComponent = gameObject.GetComponent<SecretLootable>();

        secretCrateSpecification.SetupLootable(houseLootable, houseSeedGenerator);
        imposterComponent.Setup();

        houseSpawnPoints.RemoveAt(randomIndex);
    }

    /// <summary>
    /// Weighted pick: types are sorted by SpawnChance, a draw is scaled by the total, and each
    /// weight is subtracted until the remainder falls under one. With chances 1, 3 and 6 and a draw
    /// of 0.35, 3.5 passes 1 leaving 2.5, which is below 3, so the second type is chosen; the last
    /// type is the fallback.
    /// </summary>
    private WorldLootCrateSpecification determineTypeToSpawn()
    {
        WorldLootCrateSpecification[] possibleWorldLootSpecif = worldCrateTypes.OrderBy(w => w.SpawnChance).ToArray();

        float maxWeight = possibleWorldLootSpecif.Sum(w => w.SpawnChance);

        double number = MapGeneratorRandomInstance.Next() * maxWeight;
        WorldLootCrateSpecification result = possibleWorldLootSpecif[possibleWorldLootSpecif.Length - 1];

        foreach (WorldLootCrateSpecification weightedDecision in possibleWorldLootSpecif)
        {
            float curWeight = weightedDecision.SpawnChance;
            if (number < curWeight)
            {
                result = weightedDecision;
                break;
            }
            number -= curWeight;
        }

        return result;
    }
}
