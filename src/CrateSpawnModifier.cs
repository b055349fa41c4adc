/*
 * Run modifier that replaces the loot crate spawner's spawn chance with a configured value and
 * puts the earlier value back on disable.
 */
using UnityEngine;

public sealed class CrateSpawnModifier : AbstractRunModifier
{
    [SerializeField] private float spawnChance = 0.5f;

    LootCrateSpawner spawner;
    private float oldChance;
    public override void ActivateModifier()
    {
        spawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootCrateSpawner>();
        // The old value is saved before it is overwritten; DisableModifier uses the spawner and
        // value stored here, so it must come after an activation.
        oldChance = spawner.SpawnChance;
        spawner.SpawnChance = spawnChance;
    }

    public override void DisableModifier()
    {
        spawner.SpawnChance = oldChance;
    }
}
