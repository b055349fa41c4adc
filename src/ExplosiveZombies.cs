/*
 * At start, subscribes to SpawnedDamagable on every ProgressBasedZombieSpawner in the scene. Each
 * spawned enemy then gets an ExplodeOnDeath that uses bombPrefab. Cleanup unsubscribes and
 * destroys only the components this event added.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Events/ExplosiveZombies")]
public class ExplosiveZombies : AbstractGameEvent
{
    [SerializeField]
    private Explodable bombPrefab;

    private ProgressBasedZombieSpawner[] zombieSpawners;

    private readonly List<ExplodeOnDeath> addedExploders = new List<ExplodeOnDeath>();

    public override void CleanupEvent()
    {
        foreach (var spawner in zombieSpawners)
        {
            spawner.SpawnedDamagable -= onSpawn;
        }

        // Exploders that were already on enemies are not in this list, so they survive cleanup.
        foreach (var exploder in addedExploders)
        {
            Destroy(exploder);
        }
    }

    private void resolveDependencies()
    {
        zombieSpawners = FindObjectsOfType<ProgressBasedZombieSpawner>();
    }

    public override void StartEvent()
    {
        resolveDependencies();

        foreach (var spawner in zombieSpawners)
        {
            spawner.SpawnedDamagable += onSpawn;
        }
    }

    private void onSpawn(IDamagable obj)
    {
        var enemy = obj as StupidEnemy;

        // The check avoids a second exploder on enemies that already have one. Those existing
        // exploders keep their own prefab and are not tracked.
        if (enemy.gameObject.GetComponent<ExplodeOnDeath>() == null)
        {
            var exploder = enemy.gameObject.AddComponent<ExplodeOnDeath>();
            exploder.ExplosionPrefab = bombPrefab;

            addedExploders.Add(exploder);
        }
    }
}
