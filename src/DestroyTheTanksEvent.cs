/*
 * A room event in which the player blows up tanks and then faces a boss. LoadRoom starts the
 * alarm, makes the tile's tanks damagable, listens for each explosion chain to finish and starts
 * zombie spawning. When the last chain finishes, the boss is spawned through the first zombie
 * spawner and moved to where that last tank stood. Unloading removes the remaining listeners and
 * cleans up the room.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "Tile MapGen/Factory Room/Destroy The Tanks")]
public class DestroyTheTanksEvent : AbstractZombieFactoryEvent
{
    private int destroyedTanks = 0;

    private List<ExplosionChain> explosions;
    private List<DestroyableHouse> tanks;

    [SerializeField]
    private GenericSpawnEvent bossEvent;

    Vector3 tankPosition;

    bool firstTankDestroyed = false;

    public override void LoadRoom()
    {
        destroyedTanks = 0;

        StartAlarm();

        // Don't take into account the old tanks
        explosions = TileInstance.GetComponentsInChildren<ExplosionChain>().ToList();

        // Tanks are the DestroyableHouse components that sit on the same objects as the explosion
        // chains.
        tanks = explosions.Select(t => t.GetComponent<DestroyableHouse>()).ToList();

        foreach (var tank in tanks)
        {
            tank.IsDamagable = true;
        }

        foreach (var item in explosions)
        {
            item.OnFinishedExploding += OnFinishedExploding;
        }

        // Zombie setup fills the spawners array that SpawnBoss later reads at index 0.
        SetupZombieSpawns();
    }

    private void SpawnBoss()
    {
        bossEvent.ForcedSpawner = spawners[0];
        // The handler is attached only while StartEvent runs, so only spawns raised during that
        // call are moved to the tank position.
        bossEvent.SpawnedDamagable += onSpawn;
        bossEvent.StartEvent();
        bossEvent.SpawnedDamagable -= onSpawn;
    }

    private void onSpawn(IDamagable damagable)
    {
        MonoBehaviour mb = damagable as MonoBehaviour;
        if(mb != null)
        {
            mb.transform.position = tankPosition;
        }
    }

    public override void UnloadRoom()
    {
        DoUnsubscribing();
        DoCleanUp();
    }

    public override void DoUnsubscribing()
    {
        if (explosions != null)
        {
            foreach (var item in explosions)
            {
                // Destroyed Unity objects compare equal to null, so chains that no longer exist
                // are skipped.
                if (item != null)
                {
                    item.OnFinishedExploding -= OnFinishedExploding;
                }
            }
        }
    }

    private void OnFinishedExploding(ExplosionChain explosion)
    {
        // Each finished chain leaves the list. With three chains, the boss appears after the third
        // has finished.
        explosions.Remove(explosion);

        if (explosions.Count == 0)
        {
            tankPosition = explosion.transform.position;
            SpawnBoss();
        }

        // The handler detaches itself, so a chain that fires again is not removed or counted
        // twice.
        explosion.OnFinishedExploding -= OnFinishedExploding;
    }
}
