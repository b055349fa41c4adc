/*
 * Spawns a single enemy when started. The spawner is ForcedSpawner, if one was set, otherwise the
 * scene's ProgressBasedZombieSpawner. The prefab and the spawn point are chosen by a random
 * generator. With UseRunSeed that generator is seeded from the run seed plus runSeedOffset,
 * otherwise from the selected map mission's seed when there is one. The spawned enemy's level is
 * set one above the threat level, it is reported through SpawnedDamagable, and the event is
 * registered with the observer only while spawning.
 */
using System;
using Random = RandomNumberGeneration.Random;
using Sirenix.OdinInspector;
using Unity.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Events/SpecialSpawn")]
public class GenericSpawnEvent : AbstractGameEvent, IDamagableSpawnerEvent
{
    [SerializeField]
    private GameObject[] possibleEnemyToSpawn;

    private EnemySpawnObserver enemySpawnObserver;

    /// <summary>
    /// Public so other code can pick the spawner before StartEvent. It is consumed by one start.
    /// </summary>
    public ProgressBasedZombieSpawner ForcedSpawner;

    [SerializeField]
    private bool UseRunSeed = false;

    [ShowIf("UseRunSeed", true)]
    [SerializeField]
    private int runSeedOffset = 0;

    public event Action<IDamagable> SpawnedDamagable;

    public GameObject GetFirstSpawn()
    {
        var random = GetRandomGen();
        // Each call builds a new generator, so with the same seed the same prefab is returned
        // every time.
        return possibleEnemyToSpawn[random.Next(0, possibleEnemyToSpawn.Length)];
    }
    
    /// <summary>
    /// Needs zombieSpawner, which is only set inside StartEvent through resolveDependencies.
    /// </summary>
    public Transform GetSpawnPoint()
    {
        // A new generator with the same seed as GetFirstSpawn, so for a fixed seed the spawn point
        // is also always the same.
        var random = GetRandomGen();

        return zombieSpawner.SpawnPoints[random.Next(0, zombieSpawner.SpawnPoints.Length)];
    }

    Random GetRandomGen()
    {
        if (UseRunSeed)
            return new Random(RunStateFactory.Instance.RandomGeneratorForRun.Seed + runSeedOffset);
        else
        {
            // Default-constructed generator, replaced below whenever the selected mission is a map
            // mission with a seed.
            Random random = new Random();
            var gameManager = RAGameManager.FindInstance();
            
            if (gameManager != null)
                if (gameManager.MissionManager.SelectedMission is IMapMission mapMission)
                    random = new Random(mapMission.MapSettings.seed);
            return random;
        }
    }

    private ProgressBasedZombieSpawner zombieSpawner;
    
    private void resolveDependencies()
    {
        if (ForcedSpawner == null)
            zombieSpawner = FindObjectOfType<ProgressBasedZombieSpawner>();
        else
            zombieSpawner = ForcedSpawner;

        // Clearing ForcedSpawner means later starts search the scene again unless it is set anew.
        ForcedSpawner = null;

        enemySpawnObserver = SingletonLookup.Instance.InstanceOfType<EnemySpawnObserver>();
    }

    public override void StartEvent()
    {
        resolveDependencies();

        enemySpawnObserver?.AddSpawner(this);

        var enemyToSpawn = GetFirstSpawn();

        var spawnPoint = GetSpawnPoint();


        var spawnedObject = Instantiate(enemyToSpawn,
            spawnPoint.position,
            Quaternion.identity);
        
        var damagableToSpawn = spawnedObject.GetComponent<IDamagable>();
        var stupidEnemy = spawnedObject.GetComponent<StupidEnemy>();

        if (stupidEnemy != null)
        {
            stupidEnemy.Level = GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel + 1;
        }

        if (damagableToSpawn != null)
            SpawnedDamagable?.Invoke(damagableToSpawn);


        enemySpawnObserver?.RemoveSpawner(this);
    }

    public override void CleanupEvent()
    {

    }
}
