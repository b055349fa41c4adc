/*
 * On start, reads the world bounds of the InitialZombieSpawner's map. It then spawns normalSpawn
 * several times and bossSpawn once, each at a random point inside those bounds moved to the
 * closest position given by PathfindingHelper. The event registers with the EnemySpawnObserver
 * only around the spawning, so SpawnedDamagable reports happen while registered. Cleanup does
 * nothing.
 */
using System;
using UnityEngine;

public class GenericInitialSpawnEvent : AbstractGameEvent, IDamagableSpawnerEvent
{


    [SerializeField]
    private GameObject normalSpawn;
    [SerializeField]
    private int amount;
    [SerializeField]
    private GameObject bossSpawn;

    Bounds bounds;

    private EnemySpawnObserver enemySpawnObserver;

    public event Action<IDamagable> SpawnedDamagable;

    private Transform[] spawnPoints;

    private void resolveDependencies()
    {
        enemySpawnObserver = SingletonLookup.Instance.InstanceOfType<EnemySpawnObserver>();
    }

    public override void StartEvent()
    {
        resolveDependencies();
        bounds = FindObjectOfType<InitialZombieSpawner>().Map.GetWorldBounds();

        enemySpawnObserver?.AddSpawner(this);

        if (normalSpawn != null)
        {
            // The loop uses <=, so amount 3 gives four spawns and amount 0 still gives one.
            for (int i = 0; i <= amount; i++)
            {
                SpawnEnemyAndSetup(normalSpawn);
            }
        }

        if (bossSpawn != null)
        {
            SpawnEnemyAndSetup(bossSpawn);
        }
        
        enemySpawnObserver?.RemoveSpawner(this);
    }

    void SpawnEnemyAndSetup(GameObject enemyToSpawn)
    {
        Vector3 min = bounds.min;
        Vector3 max = bounds.max;

        // Only x and y are sampled inside the bounds. The z extent of the bounds is not used.
        var spawnPosition = (Vector3)PathfindingHelper.ClosestPosition(new Vector2(
            UnityEngine.Random.Range(min.x, max.x),
            UnityEngine.Random.Range(min.y, max.y)));
        
        
        var spawnedObject = Instantiate(enemyToSpawn, spawnPosition, Quaternion.identity);
        
        var damagableToSpawn = spawnedObject.GetComponent<IDamagable>();
        var stupidEnemy = spawnedObject.GetComponent<StupidEnemy>();

        if (stupidEnemy != null)
        {
            // For example, threat level 2 gives spawned enemies level 3.
            stupidEnemy.Level = GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel + 1;
        }

        if (damagableToSpawn != null)
            SpawnedDamagable?.Invoke(damagableToSpawn);
    }
    

    public override void CleanupEvent()
    {

    }
}
