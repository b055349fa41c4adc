/*
 * On the spawner's PreparationComplete, spawns a count of zombies scaled by threat level, map size
 * and tutorial state. They are scattered uniformly over the map rect's world bounds and snapped to
 * pathfinding positions. Spawns too close to the truck spawn, received from
 * MapGenerationCoordinator, are retried. InitialSpawnsActive, set true in Start, can switch the
 * spawn off.
 */
using MapGeneration;
using UnityEngine;
using Random = UnityEngine.Random;

public class InitialZombieSpawner : MonoBehaviour
{
    public int NumberOfZombies
    {
        get => numberOfZombies;
        set => numberOfZombies = value;
    }

    public bool InitialSpawnsActive { get; set; }

    public RectTransform Map
    {
        get => map;
        set => map = value;
    }

    [SerializeField] RectTransform map;

    [SerializeField] int numberOfZombies;

    [SerializeField] ProgressBasedZombieSpawner spawner;
    [SerializeField] float freeRadiusAroundTruckSpawn = 7f;
    Transform truckSpawn;

    TutorialManager tutorialManager;

    private MapGenerationCoordinator mapGenCoordinator;

    void Start()
    {
        tutorialManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<TutorialManager>();
        spawner.PreparationComplete += spawnInitialZombies;
        mapGenCoordinator = GameObjectSingleton<MapGenerationCoordinator>.Instance;
        mapGenCoordinator.SurvivorSpawnDetermined += setTruckSpawn;
        InitialSpawnsActive = true;
    }

    void OnDestroy()
    {
        if (spawner != null)
            spawner.PreparationComplete -= spawnInitialZombies;
        if (mapGenCoordinator != null)
        {
            mapGenCoordinator.SurvivorSpawnDetermined -= setTruckSpawn;
        }
    }

    void setTruckSpawn(Transform trans) => truckSpawn = trans;

    /// <summary>
    /// Reads truckSpawn in the placement loop, so SurvivorSpawnDetermined must have fired before
    /// this runs.
    /// </summary>
    public void spawnInitialZombies(int waveNum)
    {
        if (!InitialSpawnsActive) return;

        if (numberOfZombies <= 0) return;

        var mission = RAGameManager.FindInstance().MissionManager.SelectedMission as IMapMission;

        var numZombies = numberOfZombies;

        if (mission != null)
            numZombies = (int) (numberOfZombies * (1 + calculateThreatFactorAdjustment(mission)));

        Transform[] spawnedTransforms = spawner.SpawnZombies(numZombies);
        Bounds worldBounds = Map.GetWorldBounds();

        // One retry budget for all zombies, two attempts each on average: 10 zombies share 20
        // placements. Once it runs out, each remaining zombie gets a single attempt, because the
        // do-while body always runs once.
        int freeRadiusRetries = spawnedTransforms.Length * 2;
        foreach (Transform spawnedTransform in spawnedTransforms)
        {
            do
            {
                var position = new Vector2(Random.Range(worldBounds.min.x, worldBounds.max.x),
                    Random.Range(worldBounds.min.y, worldBounds.max.y));
                spawnedTransform.position = PathfindingHelper.ClosestPosition(position);
                freeRadiusRetries--;
            }
            while (freeRadiusRetries > 0 && Vector2.Distance(spawnedTransform.position, truckSpawn.position) < freeRadiusAroundTruckSpawn);
        }
    }

    float calculateThreatFactorAdjustment(IMapMission mission)
    {
        // During the tutorial, outside BusBreakdown, the count is cut by 95%: 10 zombies become
        // 0.5, truncated to 0.
        if (tutorialManager.Active && tutorialManager.currentState != TutorialState.BusBreakdown) return -.95f;
        float result = 0;
        switch (mission.MapSettings.threatLevel)
        {
            case MapThreatLevel.BABY:
                result = -0.9f;
                break;
            case MapThreatLevel.EASY:
                result = -0.3f;
                break;
            case MapThreatLevel.NORMAL:
                result = -0.1f;
                break;
            case MapThreatLevel.HARD:
                result = 0.1f;
                break;
            case MapThreatLevel.INSANE:
                result = 0.3f;
                break;
        }

        // Map size scales the threat adjustment: BABY on SMALLEST gives -0.9 × 0.25 = -0.225, so
        // 10 zombies become 7.75, truncated to 7. Sizes not listed give 0.
        switch (mission.MapSettings.size)
        {
            case MapSize.SMALLEST:
                return result * 0.25f;
            case MapSize.SMALL:
                return result * 0.5f;
            case MapSize.NORMAL:
                return result * 1f;
            case MapSize.BIG:
                return result * 1.2f;
            case MapSize.BIGGEST:
                return result * 1.3f;
        }

        return 0;
    }
}
