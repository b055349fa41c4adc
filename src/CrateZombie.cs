/*
 * Treasure zombie that can leave a loot crate at its position when it dies, if enabled in the
 * inspector. The spawnedCrate flag ensures at most one crate per instance, even if OnDeath runs
 * more than once.
 */
using UnityEngine;

public class CrateZombie : TreasureZombie {
  private bool spawnedCrate;
  [SerializeField] private bool shouldSpawnCrate;

  protected override void OnDeath() {
    if (shouldSpawnCrate) {
      spawnCrate();
    }
  }

  private void spawnCrate() {
    if (spawnedCrate) {
      return;
    }

    // The crate spawner is found through the SingletonLookup registry.
    var cratespawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootCrateSpawner>();
    cratespawner.SpawnRandomCrateAtPosition(transform.position);
    spawnedCrate = true;
  }
}
