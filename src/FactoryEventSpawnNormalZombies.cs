/*
 * A room event that takes the first zombie spawner in the tile and turns randomly chosen factory
 * machines into its spawn points. The machines are shuffled and the first spawnersToFind are kept,
 * and the spawner's amount and maximum enemies come from this asset. The alarm starts even when
 * the tile has no spawner.
 */
using System.Linq;
using UnityEngine;

//### This the Class that handles the Normal Spawns of Zombies
[CreateAssetMenu(menuName = "Tile MapGen/Factory Room/Spawn Normal Zombies")]
public class FactoryEventSpawnNormalZombies : AbstractFactoryEventRoom
{
    [SerializeField]
    private int spawnersToFind;

    [Header("spawner settings")]
    [SerializeField]
    private int amount;

    [SerializeField]
    private int maxEnemies;

    ProgressBasedZombieSpawner foundSpawner;

    Transform[] foundSpawnPoints;

    public override void LoadRoom()
    {
        foundSpawner = TileInstance.GetComponentsInChildren<ProgressBasedZombieSpawner>().FirstOrDefault();

        StartAlarm();

        if (foundSpawner != null)
        {
            // Every AbstractFactoryMachine in the tile can become a spawn point, through its
            // transform.
            foundSpawnPoints = TileInstance.GetComponentsInChildren<AbstractFactoryMachine>()
                .Select(t => t.transform)
                .ToArray();

            foundSpawnPoints.Shuffle();

            // With 7 machines and spawnersToFind 3, three random machines are used. If there are
            // fewer machines than that, all of them are used.
            foundSpawnPoints = foundSpawnPoints.Take(spawnersToFind).ToArray();

            foundSpawner.SpawnPoints = foundSpawnPoints;
            foundSpawner.Amount = amount;
            foundSpawner.MaxEnemies = maxEnemies;
        }
    }

    public override void UnloadRoom()
    {
        DoCleanUp();
    }
}
