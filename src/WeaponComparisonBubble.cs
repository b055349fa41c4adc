/*
 * Info bubble that holds one InventoryWeapon and shows it through the PopupWeaponDisplay on the
 * same GameObject; SetCachedInformation only stores the weapon, and nothing is drawn until
 * ApplyCachedInformation passes it on.
 */
using UnityEngine;

public class WeaponComparisonBubble : AbstractInfoBubble
{
    #region Fields

    private InventoryWeapon cachedWeapon;

    private PopupWeaponDisplay weaponDisplay;

    #endregion

    #region Setup
    protected override void Awake()
    {
        base.Awake();
        weaponDisplay = GetComponent<PopupWeaponDisplay>();
    }
    #endregion

    #region Methods

    public void SetCachedInformation(InventoryWeapon weapon)
    {
        cachedWeapon = weapon;
    }

    public override void ApplyCachedInformation()
    {
        weaponDisplay.ApplyWeapon(cachedWeapon);
    }

    #endregion
}
