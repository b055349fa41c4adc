/*
 * Counts items that players put into the listed inventories and pays per full interval of them.
 * Each non-system ItemAdded raises a stat keyed by persistencyId, so assets with different ids
 * keep separate tallies.
 */
using UnityEngine;

public class FoundItemRatingPoints : AbstractRunRatingPoints {
    [SerializeField]
    private int countInterval;
    [SerializeField]
    private Inventory[] inventoriesToTrack;
    [SerializeField]
    private string persistencyId;
    [SerializeField]
    private int pointsPerInterval;

    public override int Value {
        // Integer division drops partial intervals: 7 items, interval 3 and 10 points give 2 × 10
        // = 20. countInterval must be above zero.
        get { return (Count/countInterval)*pointsPerInterval; }
    }

    public override int Count {
        get { return RunRatingStatsFactory.Instance.LoadStat(statPersistencyId); }
    }

    private string statPersistencyId {
        get {
            return "found_items_" + persistencyId;
        }
    }

    public override void StartTracking() {
        foreach (var inventory in inventoriesToTrack) {
            inventory.ItemAdded += OnItemAdded;
        }
    }

    private void OnItemAdded(IEquipable obj, bool systemAdd) {
        if (systemAdd) { return; }
        RunRatingStatsFactory.Instance.SaveStat(statPersistencyId, Count+1);
    }

    public override void StopTracking() {
        foreach (var inventory in inventoriesToTrack) {
            inventory.ItemAdded -= OnItemAdded;  
        }
    }
}
