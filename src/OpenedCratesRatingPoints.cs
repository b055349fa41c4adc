/*
 * Counts looted crates spawned by the LootCrateSpawner while tracking is on. Each spawned crate
 * gets a Looted handler and goes into subscribedCrates. A looted crate raises the stat and leaves
 * the list, so StopTracking only unhooks crates that are still unlooted. Crates spawned before
 * StartTracking are never counted.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpenedCratesRatingPoints : AbstractRunRatingPoints
{
    private LootCrateSpawner crateSpawner;
    private RAGameManager gameManager;
    private readonly List<LootableCrate> subscribedCrates = new List<LootableCrate>();
    
    [SerializeField]
    private int pointsPerCrate;

    public override int Value { get { return Count * pointsPerCrate; } }

    public override int Count
    {
        get
        {
            return RunRatingStatsFactory.Instance.LoadStat("looted_crates");
        }
    }

    public override void StartTracking()
    {
        crateSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootCrateSpawner>();
        if (crateSpawner != null)
        {
            crateSpawner.SpawnedCrate += OnSpawnedCrate;
        }
    }

    private void OnSpawnedCrate(LootableCrate crate)
    {
        crate.Looted += OnLooted;
        subscribedCrates.Add(crate);
    }

    private void OnLooted(ProgressLootable crate)
    {
        RunRatingStatsFactory.Instance.SaveStat("looted_crates", Count + 1);
        // Looted passes a ProgressLootable, so it is cast back to find the list entry.
        subscribedCrates.Remove(crate as LootableCrate);
    }

    public override void StopTracking()
    {
        if (crateSpawner != null)
        {
            crateSpawner.SpawnedCrate -= OnSpawnedCrate;
        }

        foreach (var crate in subscribedCrates)
        {
            crate.Looted -= OnLooted;
        }
    }
}
