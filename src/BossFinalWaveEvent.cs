/*
 * A final wave that runs the zombie horde event and adds one boss. The boss is a random prefab
 * spawned at a random spawn point of the first spawner found. It is set to one level above the
 * current threat level and announced through SpawnedDamagable. Cleanup is passed on to the horde
 * event.
 */
using System;
using UnityEngine;

public class BossFinalWaveEvent : AbstractFinalWaveEvent, IDamagableSpawnerEvent
{
    [SerializeField] private ZombieHordeFinalWaveEvent zombieHorderFinal;

    [SerializeField] private GameObject[] bossPrefabs;

    public override float Progress { get; }
    public override string ProgressRepresentation { get; }

    public event Action<IDamagable> SpawnedDamagable;


    protected override void FinalWavePrepare()
    {
        zombieHorderFinal.StartWaveProgress();
        var prefab = bossPrefabs[UnityEngine.Random.Range(0, bossPrefabs.Length)];
        var spawnPoints = FindObjectOfType<ProgressBasedZombieSpawner>().SpawnPoints;
        var spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
        GameObject spawned =
            Instantiate(prefab, spawnPoint.position, Quaternion.identity) as GameObject;
        var stupidEnemy = spawned.GetComponent<StupidEnemy>();
        if (stupidEnemy != null)
        {
            // For example, threat level 4 spawns the boss at level 5, and only when the prefab has
            // a StupidEnemy.
            stupidEnemy.Level = GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel + 1;
        }

        if (SpawnedDamagable != null)
        {
            SpawnedDamagable(spawned.GetComponent<IDamagable>());
        }
    }

    protected override void CleanupImpl()
    {
        zombieHorderFinal.Cleanup();
    }
}
