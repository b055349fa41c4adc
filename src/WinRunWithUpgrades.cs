/*
 * Unlocks on a won run when the upgradable items in the listed inventories have an upgrade state
 * equal to needsUpgrade. When onlyCheckEquipped is set, only equipped items are checked.
 */
using System.Linq;
using UnityEngine;

public class WinRunWithUpgrades : AbstractWinRunAchievement {
    [SerializeField] private Inventory[] inventories;
    [SerializeField] private bool onlyCheckEquipped;
    [SerializeField] private bool needsUpgrade;

    protected override void Initialize() {
    }
    protected override void GameFinished(bool win) {
        base.GameFinished(win);
        if (win) {
            // Starts false, so with no upgradable items at all the run never counts. Each item
            // sets it true; a mismatch ends the check for all inventories.
            bool allUpgraded = false;
            foreach (Inventory inventory in inventories) {
                foreach (var upgradable in inventory.EquipablesInInventory.Where(t => !onlyCheckEquipped || t.IsEquipped)
                    .Select(t => t as IEquipUpgradable).Where(t => t != null).ToArray()) {
                    allUpgraded = true;
                    if (upgradable.IsUpgraded != needsUpgrade) {
                        return;
                    }
                }
            }
            if (allUpgraded) {
                SuccessfulRun();
            }
        }
    }
}
