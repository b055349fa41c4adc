/*
 * Shows, on each stat bar beneath this object, how the equipped weapon compares. A pair counts as
 * melee when either weapon has zero bullet speed. Bars flagged to ignore that kind of comparison
 * are skipped, and the rest receive the equipped weapon's value.
 */
using UnityEngine;
using TMPro;

public class WeaponStatComparer : MonoBehaviour
{
    [SerializeField] private Color betterColor;
    [SerializeField] private Color worseColor;

    [SerializeField] private TextMeshProUGUI damagePerSecondField;
    [SerializeField] private TextMeshProUGUI damageField;
    [SerializeField] private TextMeshProUGUI attacksPerSecondField;
    [SerializeField] private TextMeshProUGUI rangeField;
    [SerializeField] private TextMeshProUGUI clipSizeField;
    [SerializeField] private TextMeshProUGUI reloadSpeedField;

    public void CompareWeapon(InventoryWeapon baseWeapon, InventoryWeapon equippedWeapon)
    {
        // Only compare if we have two weapons
        if (baseWeapon == null || equippedWeapon == null) { return; }

        // The base weapon is used only for this melee test; the values passed to the bars all come
        // from the equipped weapon.
        bool melee = baseWeapon.BuildInformation.WeaponType.WeaponInformation.BaseStats.BulletSpeed == 0 || equippedWeapon.BuildInformation.WeaponType.WeaponInformation.BaseStats.BulletSpeed == 0;

        // The true argument includes inactive bars, so hidden bars are also updated for when they
        // are shown.
        var statusBars = GetComponentsInChildren<AbstractWeaponstatBar>(true);
        foreach (var statusBar in statusBars)
        {
            if (melee && statusBar.IgnoreMeleeComparison) continue;
            if (!melee && statusBar.IgnoreRangeComparison) continue;

            // Reads the stat from the equipped weapon's inspection instance rather than from the
            // inventory weapon itself.
            statusBar.SetComparison(statusBar.GetValue(equippedWeapon.InspectionInstance));
        }
    }
}
