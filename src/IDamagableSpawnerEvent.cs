/*
 * Raises SpawnedDamagable with each damagable it spawns.
 */
using System;

public interface IDamagableSpawnerEvent {
    event Action<IDamagable> SpawnedDamagable;
}
