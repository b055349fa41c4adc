/*
 * Counts kills of enemies whose rarity is listed, as reported by the KillObserver found at
 * StartTracking. Each such kill raises a stat keyed by persistencyId. The score pays per interval
 * of kills and includes fractions. If no observer exists, nothing is counted.
 */
using System.Linq;
using UnityEngine;

public class KillRatingPoints : AbstractRunRatingPoints {
    [SerializeField]
    private int ratingInterval;
    [SerializeField]
    private float pointsPerInterval;
    [SerializeField]
    private Rarity[] raritiesToCount;
    [SerializeField]
    private string persistencyId;
    private KillObserver killObserver;

    public override int Value {
        // Example: 7 kills, interval 5 and 10 points give 1.4 × 10 = 14.
        get { return Mathf.RoundToInt(((float)Count/(float) ratingInterval)*pointsPerInterval); }
    }

    public override int Count {
        get { return RunRatingStatsFactory.Instance.LoadStat(fullPersistencyId); }
    }

    private string fullPersistencyId {
        get {
            return "kill_rating_"+persistencyId;
        }
    }

    public override void StartTracking() {
        killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
        if(killObserver != null) {
            killObserver.DestroyedDamagable += OnDestroyedDamagable;
        }
    }

    private void OnDestroyedDamagable(IDamagable damagable, IDamageDealer dealer) {
        var enemy = damagable as IEnemy;
        // Destroyed damagables that are not IEnemy are ignored.
        if (enemy == null) { return;}

        // The rarity must appear in raritiesToCount, so an empty array counts nothing.
        if (raritiesToCount.Contains(enemy.TypeStats.Rarity)) {
            RunRatingStatsFactory.Instance.SaveStat(fullPersistencyId, Count+1);
        }
    }

    public override void StopTracking() {
        if (killObserver != null) {
            killObserver.DestroyedDamagable -= OnDestroyedDamagable;
        }
    }
}
