/*
 * Shows a Happy emote when the character equips a weapon of higher WeaponRank than the one it
 * replaces. previousWeapon is updated on every non-null change, before the cooldown and chance
 * checks. The first equip that passes those checks is skipped.
 */
using UnityEngine;

public class NewWeaponEmoteController : AbstractEmoteController
{

    #region Methods

    protected override void Start()
    {
        base.Start();
        character = GetComponentInParent<CharacterBehaviour>().Character;
        character.Stats.WeaponChanged += WeaponEquipped;
    }

    private void OnDestroy()
    {
        if (character != null)
        {
            character.Stats.WeaponChanged -= WeaponEquipped;
        }
    }

    private void WeaponEquipped(WeaponInstance weapon)
    {
        if (weapon == null)
        {
            return;
        }
        // The old value is kept before overwriting, so the comparison below sees the weapon being
        // replaced.
        var swappedWeapon = previousWeapon;
        previousWeapon = weapon;
        if (!weaponEquipSetting.IsAvailable)
        {
            return;
        }
        if (!weaponEquipSetting.ShouldOccur)
        {
            return;
        }
        // The flag is cleared only here, after the cooldown and chance pass, so the first equip to
        // get this far never shows an emote.
        if (skipNextWeapon)
        {
            skipNextWeapon = false;
            return;
        }
        // An equal rank counts as no upgrade.
        if (weapon.WeaponType.WeaponRank <= swappedWeapon.WeaponType.WeaponRank)
        {
            return;
        }
        if (emoteController.TryToDisplayEmote(Emote.Happy))
        {
            weaponEquipSetting.PlaceOnCooldown();
        }
    }

    #endregion Methods

    #region Fields

    [SerializeField]
    private EmoteCalculationSetting weaponEquipSetting;

    private CharacterBehaviour characterBehaviour;

    private bool skipNextWeapon = true;

    private Character character;

    private WeaponInstance previousWeapon;

    #endregion Fields
}
