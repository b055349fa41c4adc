/*
 * On start, registers with the EnemySpawnObserver and then spawns as many enemies as the mission's
 * threat level, truncated to an int. Each enemy is a random prefab placed at a random spawn point
 * of the scene's ProgressBasedZombieSpawner. StupidEnemy instances get that threat level as their
 * Level. Each spawned IDamagable is reported through SpawnedDamagable. Cleanup unregisters the
 * event.
 */
using System;
using UnityEngine;

public class DifficultDependantSpawner : AbstractGameEvent, IDamagableSpawnerEvent
{
    [SerializeField]
    private GameObject[] possibleEnemyToSpawn;

    private ProgressBasedZombieSpawner zombieSpawner;

    private EnemySpawnObserver enemySpawnObserver;

    [SerializeField] 
    private MissionSelectionManager missionManager;

    public event Action<IDamagable> SpawnedDamagable;

    public override void CleanupEvent()
    {
        if(enemySpawnObserver!=null)
            enemySpawnObserver.RemoveSpawner(this);
    }

    private void resolveDependencies()
    {
        zombieSpawner = FindObjectOfType<ProgressBasedZombieSpawner>();

        enemySpawnObserver = SingletonLookup.Instance.InstanceOfType<EnemySpawnObserver>();
    }

    public override void StartEvent()
    {
        resolveDependencies();

        if(enemySpawnObserver!=null)
            enemySpawnObserver.AddSpawner(this);

        var mapmission = missionManager.SelectedMission as IMapMission;

        // For example, threat level 3.7 gives three spawns, and anything below 1 gives none.
        for (int i = 0; i < (int)mapmission.MapSettings.threatLevel; i++)
        {
            // The integer Random.Range excludes its upper bound, so both indexes stay inside their
            // arrays.
            var damagableToSpawn = Instantiate(possibleEnemyToSpawn[UnityEngine.Random.Range(0, possibleEnemyToSpawn.Length)],
                zombieSpawner.SpawnPoints[UnityEngine.Random.Range(0, zombieSpawner.SpawnPoints.Length)].position,
                Quaternion.identity).GetComponent<IDamagable>();

            if (damagableToSpawn is StupidEnemy stupidEnemy)
                stupidEnemy.Level = (int)mapmission.MapSettings.threatLevel;

        
            // Objects without an IDamagable are spawned but not reported.
            if (damagableToSpawn != null)
                SpawnedDamagable?.Invoke(damagableToSpawn);
        }
    }
}
