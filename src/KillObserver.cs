/*
 * Tracks every enemy the spawners bring into the scene until it dies, and tells the game when one
 * is about to take damage, has taken damage, and has been destroyed (with whoever dealt the blow).
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class KillObserver : GameObjectSingleton<KillObserver> {
    private EnemySpawnObserver spawnObserver;

    protected override bool dontDestroyOnLoad => false;

    /// <summary>
    /// Holds the tracked enemies in the order they were registered. An entry leaves the list when a
    /// hit leaves it completely damaged, or when Unregister is called.
    /// </summary>
    public List<IDamagable> RegistereDamagables { get; } = new List<IDamagable>();

    /// <summary>
    /// Keeps only live StupidEnemy entries and copies them into an array, so callers can iterate
    /// while the list changes.
    /// </summary>
    public IEnumerable<StupidEnemy> AllStupidEnemies =>
        RegistereDamagables.OfType<StupidEnemy>().Where(e => e != null && !e.IsCompletelyDamaged).ToArray();

    public event Action<IDamagable, Damage> BeforeDamagedDamagable;
    public event Action<IDamagable, Damage> DamagedDamagable;
    public event Action<IDamagable, IDamageDealer> DestroyedDamagable;

    /// <summary>
    /// Register is fed by the EnemySpawnObserver found through SingletonLookup. If none exists,
    /// only direct calls to Register add enemies.
    /// </summary>
    private void Start() {
        spawnObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<EnemySpawnObserver>();
        if (spawnObserver != null) spawnObserver.SpawnedDamagable += Register;
    }

    protected override void OnDestroy() {
        if (spawnObserver != null) spawnObserver.SpawnedDamagable -= Register;
        base.OnDestroy();
    }

    public void Register(IDamagable damagable) {
        // Duplicates are ignored, so a damagable's events are never subscribed twice.
        if (damagable == null || RegistereDamagables.Contains(damagable)) return;
        RegistereDamagables.Add(damagable);
        damagable.BeforeDamage += onBeforeDamage;
        damagable.ReceivedDamage += onReceivedDamage;
    }

    /// <summary>
    /// Still detaches both handlers when the damagable is not in the list. Removing a handler that
    /// is not attached leaves a C# event unchanged.
    /// </summary>
    public void Unregister(IDamagable damagable) {
        RegistereDamagables.Remove(damagable);
        damagable.BeforeDamage -= onBeforeDamage;
        damagable.ReceivedDamage -= onReceivedDamage;
    }

    private void onBeforeDamage(IDamagable damagable, Damage damage) {
        BeforeDamagedDamagable?.Invoke(damagable, damage);
    }

    private void onReceivedDamage(IDamagable damagable, Damage damage) {
        DamagedDamagable?.Invoke(damagable, damage);
        // The damage event is raised for every hit. Only the hit that leaves the damagable
        // completely damaged unregisters it and then raises DestroyedDamagable with that hit's
        // dealer, so later hits on it raise nothing.
        if (!damagable.IsCompletelyDamaged) return;
        Unregister(damagable);
        DestroyedDamagable?.Invoke(damagable, damage.dealer);
    }
}
