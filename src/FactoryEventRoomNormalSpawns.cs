/*
 * A room event that starts the alarm and runs every zombie spawner in the tile with the normal
 * spawning setup, including any initial lurking zombies. Unloading empties each spawner's spawn
 * points and sets its amount and maximum to zero, then cleans up the room. LoadRoom must run
 * before UnloadRoom, because the spawners array is only filled there.
 */
using UnityEngine;

public class FactoryEventRoomNormalSpawns : AbstractFactoryEventRoom
{
    ProgressBasedZombieSpawner[] spawners;

    [SerializeField]
    private int initialZombieAmount;

    [SerializeField]
    private int sightRange;



    public override void LoadRoom()
    {
        spawners = TileInstance.GetComponentsInChildren<ProgressBasedZombieSpawner>();

        AvailableZombieManager manager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<AvailableZombieManager>();

        StartAlarm();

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
    }

    public override void UnloadRoom()
    {
        foreach (var spawner in spawners)
        {
            // With no spawn points and zero amounts, the spawners have nowhere to place zombies
            // and no count left to reach.
            spawner.SpawnPoints = new Transform[0];
            spawner.Amount = 0;
            spawner.MaxEnemies = 0;
        }

        DoCleanUp();
    }
}
