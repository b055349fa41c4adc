/*
 * Collects the scene's enemy spawners and passes on every damagable any of them spawns, so that
 * kill tracking, buffs and collision handling see each new enemy.
 */
using System;
using System.Collections.Generic;

public class EnemySpawnObserver : GameObjectSingleton<EnemySpawnObserver> {
    private readonly List<IDamagableSpawnerEvent> spawners = new List<IDamagableSpawnerEvent>();

    protected override bool dontDestroyOnLoad => false;

    public event Action<IDamagable> SpawnedDamagable;

    public void AddSpawner(IDamagableSpawnerEvent spawner) {
        if (spawners.Contains(spawner)) return;
        spawners.Add(spawner);
        spawner.SpawnedDamagable += onSpawned;
    }

    public void RemoveSpawner(IDamagableSpawnerEvent spawner) {
        if (!spawners.Remove(spawner)) return;
        spawner.SpawnedDamagable -= onSpawned;
    }

    private void onSpawned(IDamagable damagable) {
        SpawnedDamagable?.Invoke(damagable);
    }
}
