/*
 * On start, spawns one instance of each prefab in enemysToSpawn at a random spawn point of the
 * scene's ProgressBasedZombieSpawner. Cleanup does nothing, and the spawns are not reported to any
 * observer.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[CreateAssetMenu(menuName = "RA/Events/SpecialMultiSpawn")]
public class GenericGroupEnemySpawnEvent : AbstractGameEvent
{
    [SerializeField]
    private GameObject[] enemysToSpawn;

    private ProgressBasedZombieSpawner zombieSpawner;

    public override void CleanupEvent()
    {
       
    }

    private void resolveDependencies()
    {
        zombieSpawner = FindObjectOfType<ProgressBasedZombieSpawner>();
    }

    public override void StartEvent()
    {
        resolveDependencies();

        foreach (var singleEnemy in enemysToSpawn)
        {
            var damagableToSpawn = Instantiate(
                    singleEnemy,
                    zombieSpawner.SpawnPoints[UnityEngine.Random.Range(0, zombieSpawner.SpawnPoints.Length)].position,
                    Quaternion.identity)
                .GetComponent<StupidEnemy>();

            // Level is one above the current threat. For example, threat 2 gives level 3. Prefabs
            // without a StupidEnemy keep their own level.
            if (damagableToSpawn != null)
                damagableToSpawn.Level = GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel + 1;
        }
    }
}
