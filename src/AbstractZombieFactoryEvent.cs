/*
 * Adds zombie spawning to factory event rooms. SetupZombieSpawns finds every zombie spawner in the
 * room tile, gives spawners that have no progression the shared zombie manager, and starts each
 * one at the current wave number. Spawners that also carry a lurking spawner get
 * initialZombieAmount zombies right away. The spawners array is kept so subclasses can use it
 * after setup.
 */
using UnityEngine;

public abstract class AbstractZombieFactoryEvent : AbstractFactoryEventRoom
{
    [Header("Zombie Settings")]
    protected ProgressBasedZombieSpawner[] spawners;

    [SerializeField]
    private int initialZombieAmount;

    [SerializeField]
    private int sightRange;

    public void SetupZombieSpawns()
    {
        spawners = TileInstance.GetComponentsInChildren<ProgressBasedZombieSpawner>();

        // The manager is looked up once and given only to spawners whose ZombieProgression is
        // null.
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
                // Each lurking spawner gets the same initialZombieAmount and sightRange, so three
                // such spawners with an amount of 4 place 12 zombies.
                lurkingSpawner.ForceSpawnZombies(initialZombieAmount, sightRange, spawner, TileInstance.transform);
            }
        }
    }
}
