/*
 * Shows the equipped weapon's clip level on a UI fill image. Whenever the character's weapon
 * changes, it moves its ammo subscription to the new weapon and refreshes the fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoRepresentation : MonoBehaviour
{
    [SerializeField]
    Image ammoFill;

    [SerializeField]
    GameObject ammo;

    CharacterStats charStats;

    WeaponInstance weapon;

    void Start()
    {
        charStats = GetComponent<CharacterBehaviour>().Character.Stats;
        charStats.WeaponChanged += OnWeaponChanged;

        // Runs the change handler once so the display matches the weapon held at start.
        OnWeaponChanged(charStats.WeaponItemSlot);
    }

    void OnDestroy()
    {
        if (weapon != null) weapon.AmmoChanged -= updateAmmo;

        if (charStats == null) return;

        charStats.WeaponChanged -= OnWeaponChanged;
    }

    void disableAmmoRep()
    {
        ammo.SetActive(false);
    }

    void OnWeaponChanged(WeaponInstance obj)
    {
        // Unsubscribes from the previous weapon first, so only the current weapon updates the
        // fill.
        if (weapon != null)
        {
            weapon.AmmoChanged -= updateAmmo;
        }

        if (obj == null)
        {
            disableAmmoRep();
            return;
        }

        weapon = charStats.WeaponItemSlot;
        weapon.AmmoChanged += updateAmmo;

        // Weapons whose BulletSpeed is zero get no ammo display.
        ammo.SetActive(weapon.BulletSpeed != 0);

        updateAmmo();
    }

    void updateAmmo()
    {
        ammoFill.fillAmount = weapon.CurrentAmmoInClip / weapon.AmmoInClip;
    }
}
