/*
 * A room event that spawns one chosen enemy and drops a key when that enemy is killed. LoadRoom
 * starts the alarm and places the enemy at a random spawn point of the first zombie spawner. It
 * raises SpawnedDamagable while registered with the EnemySpawnObserver, then starts normal
 * spawning on every spawner in the tile. Each damage event that finds the enemy completely damaged
 * spawns a key where the enemy stands. Unloading zeroes the spawners, removes the damage listener
 * and cleans up.
 */
using System;
using UnityEngine;

public class KillSpecificZombie : AbstractFactoryEventRoom, IDamagableSpawnerEvent
{
    ProgressBasedZombieSpawner[] spawners;

    [SerializeField]
    private GameObject enemy;

    [SerializeField]
    private int initialZombieAmount;

    [SerializeField]
    private int sightRange;

    IDamagable spawnedZombie;

    EnemySpawnObserver enemySpawnObserver;

    GameObject mySpawnedEnemy;

    public event Action<IDamagable> SpawnedDamagable;

    public override void LoadRoom()
    {
        spawners = TileInstance.GetComponentsInChildren<ProgressBasedZombieSpawner>();

        StartAlarm();

        enemySpawnObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EnemySpawnObserver>();
        // The event registers with the spawn observer only for the length of LoadRoom, so the
        // observer sees the SpawnedDamagable raised below.
        enemySpawnObserver?.AddSpawner(this);

        // The tile needs at least one spawner with at least one spawn point. Random.Range with
        // ints excludes its maximum, so 4 points give an index from 0 to 3.
        mySpawnedEnemy = Instantiate(enemy, spawners[0].SpawnPoints[UnityEngine.Random.Range(0, spawners[0].SpawnPoints.Length)].position, Quaternion.identity);
        spawnedZombie = mySpawnedEnemy.GetComponent<IDamagable>();

        // The enemy prefab must carry an IDamagable component, or this subscription throws.
        spawnedZombie.ReceivedDamage += enemyDamaged;

        if (mySpawnedEnemy != null)
        {
            SpawnedDamagable?.Invoke(spawnedZombie);
        }

        AvailableZombieManager manager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<AvailableZombieManager>();

        foreach (var spawner in spawners)
        {
            if (spawner.ZombieProgression == null)
            {
                spawner.AvailableZombies = manager;
            }

            spawner.StartSpawning(RAGameManager.FindInstance().WaveInfo.WaveNumber);

            InitialLurkingZombieSpawner lurkingSpawner = spawner.GetComponent<InitialLurkingZombieSpawner>();
            if (lurkingSpawner != null)
            {
                lurkingSpawner.ForceSpawnZombies(initialZombieAmount, sightRange, spawner, TileInstance.transform);
            }
        }

        enemySpawnObserver?.RemoveSpawner(this);
    }

    public override void DoUnsubscribing()
    {
        if (spawnedZombie != null)
        {
            spawnedZombie.ReceivedDamage -= enemyDamaged;
        }
    }

    private void enemyDamaged(IDamagable arg1, Damage arg2)
    {
        if (arg1.IsCompletelyDamaged)
        {
            // The key appears at the enemy's position at the moment it is found completely
            // damaged.
            SpawnKey(mySpawnedEnemy.transform.position);
        }
    }

    public override void UnloadRoom()
    {
        foreach (var spawner in spawners)
        {
            // LoadRoom must run first, since the spawners array is only filled there.
            spawner.SpawnPoints = new Transform[0];
            spawner.Amount = 0;
            spawner.MaxEnemies = 0;
        }

        DoUnsubscribing();
        DoCleanUp();
    }
}
