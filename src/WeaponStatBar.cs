/*
 * Bars that draw one weapon stat as a scaled fill, with extra bars that show how it compares to
 * another weapon. Each subclass reads its number in GetValue and, in ApplyWeapon, may hide itself
 * by weapon kind before it calls SetValue. SetValue maps the value to a fill fraction through the
 * min/max range, optional inversion and the curve. The base listens to a parent
 * PopupWeaponDisplay: every applied weapon resets the comparison bars and redraws the bar, and a
 * null or unrepaired weapon hides it. SetComparison compares against the stored fraction, so it
 * must follow SetValue.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public abstract class AbstractWeaponstatBar : MonoBehaviour
{
    #region Field
    [SerializeField]
    protected AnimationCurve curve;

    public int Id;

    [SerializeField]
    protected Transform barFill;

    [SerializeField]
    protected Transform increaseBar;

    [SerializeField]
    protected Transform decreaseBar;

    [SerializeField]
    protected Transform numberBar;

    [SerializeField]
    protected Transform numberBarInside;

    [SerializeField]
    protected TextMeshProUGUI textField;

    [SerializeField]
    protected float minValue;

    [SerializeField]
    protected float maxValue;

    /// <summary>
    /// Floor of the fill, so a value at or below minValue still shows 5% of the bar by default.
    /// </summary>
    [SerializeField]
    protected float minPercentage = 0.05f;

    [SerializeField]
    protected float maxPercentage = 1f;

    [SerializeField]
    protected bool invertFill;

    [SerializeField]
    private bool ignoreMeleeComparison;

    [SerializeField]
    private bool ignoreRangeComparison;

    private PopupWeaponDisplay weaponDisplay;

    /// <summary>
    /// Last fill fraction written by SetValue; SetComparison compares against it.
    /// </summary>
    private float percentage;
    #endregion

    #region Properties
    public bool IgnoreMeleeComparison {  get { return ignoreMeleeComparison; } }

    public bool IgnoreRangeComparison { get { return ignoreRangeComparison; } }

    public float Percentage { get { return percentage; } }

    #endregion

    #region Methods

    public abstract float GetValue(IWeaponStats weapon);
    protected abstract void ApplyWeapon(IWeaponStats weapon);
    #endregion

    #region Setup
    // we setup the listeners to weapon info PopUp if any.
    private void Awake()
    {
        weaponDisplay = GetComponentInParent<PopupWeaponDisplay>();
        if (weaponDisplay != null)
        {
            weaponDisplay.OnWeaponApplied += NullCheckWeapon;
        }

        // The first call with null hides the bar until a weapon is applied.
        NullCheckWeapon(null);
    }

    private void OnDestroy()
    {
        if (weaponDisplay != null)
            weaponDisplay.OnWeaponApplied -= NullCheckWeapon;
    }
    #endregion
    private void NullCheckWeapon(InventoryWeapon weapon)
    {
        IWeaponStats stats = null;

        // Stats come from the weapon's InspectionInstance, so a weapon without one is treated like
        // no weapon and hides the bar.
        if (weapon != null && weapon.InspectionInstance != null)
        {
            stats = weapon.InspectionInstance;
        }

        NullCheckWeaponStats(stats);

        // An unrepaired weapon hides the bar even though its stats were just applied.
        if (weapon != null && !weapon.IsRepaired)
            gameObject.SetActive(false);
    }

    public void NullCheckWeaponStats(IWeaponStats weapon)
    {
        // Visibility is set first, so a subclass's ApplyWeapon can still hide the bar by weapon
        // kind.
        gameObject.SetActive(weapon != null);

        // Both comparison bars are set to zero width on every apply, so an earlier comparison does
        // not stay visible.
        ApplyBarScale(decreaseBar, 0f);
        ApplyBarScale(increaseBar, 0f);

        if (weapon != null)
        {
            ApplyWeapon(weapon);
        }
    }

    protected void SetValue(float value)
    {
        if (barFill != null)
        {
            // Without barFill, percentage keeps its previous value, and only the text is updated.
            percentage = ValueAsPercentage(value);

            ApplyBarScale(barFill, percentage);
            ApplyBarScale(numberBar, percentage);

            // Counter-scales the inner bar by 1/percentage, so 0.5 gives 2; the check avoids
            // dividing by zero, which can only happen if minPercentage is 0 or below.
            if (percentage != 0)
                ApplyBarScale(numberBarInside, 1f / percentage);
        }

        if (textField != null)
            textField.text = Rounding.RoundNumberToString(value);
    }

    private float ValueAsPercentage(float value)
    {
        // With min 0, max 10 and value 4, this gives 0.4, or 0.6 when inverted; values outside the
        // range are clamped to 0 or 1.
        float tmp = Mathf.Clamp01((value - minValue) / (maxValue - minValue));
        if (invertFill)
            tmp = Mathf.Abs(1 - tmp);
        // A linear curve turns 0.6 into 0.6 * 0.95 + 0.05 = 0.62 with the defaults; the result
        // then stays between minPercentage and maxPercentage.
        return Mathf.Clamp(curve.Evaluate(tmp) * (1 - minPercentage) + minPercentage, minPercentage, maxPercentage);
    }

    private void ApplyBarScale(Transform bar, float value)
    {
        if (bar == null)
            return;

        // Only X is scaled; Y and Z are reset to 1.
        Vector3 tmp = Vector3.one;
        tmp.x *= value;
        bar.localScale = tmp;
    }

    public void SetComparison(float comparisonValue)
    {
        float comparison = ValueAsPercentage(comparisonValue);

        // If the other weapon is better, the decrease bar reaches its fraction. Otherwise the
        // increase bar shows this fraction and barFill shrinks to the other's, for example 0.7
        // against 0.4, so the gap shows as the gain.
        if (percentage < comparison)
        {
            ApplyBarScale(decreaseBar, comparison);
        }
        else
        {
            ApplyBarScale(increaseBar, percentage);

            if (comparisonValue <= 0)
                ApplyBarScale(barFill, 0);
            else
                ApplyBarScale(barFill, comparison);
        }
    }
}

public class AttackRadiusStartBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        var instance = weapon as WeaponInstance;
        if (instance != null)
            return instance.BuffAccounting.ReadBuffSum(BuffType.AttackRadiusStartSum);
        return 0f;
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        // A BulletSpeed of 0 counts as melee; this bar is shown only for melee, which overrides
        // the base visibility.
        bool isMeleeWeapon = weapon.BulletSpeed == 0;
        gameObject.SetActive(isMeleeWeapon);

        float value = GetValue(weapon);
        SetValue(value);
    }
}

public class AttackSpeedStatBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        return weapon.AttacksPerSeconds;
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        float value = GetValue(weapon);
        SetValue(value);
    }
}

public class BlockChanceStatBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        var instance = weapon as WeaponInstance;
        if (instance != null)
        {
            // Adds up every BlockChanceSum mod as a percentage: mods of 0.1 and 0.05 give 15.
            var mods = instance.Mods.OfType<CharacterStatMod>().ToArray();
            float val = 0f;
            foreach (var mod in mods)
            {
                if (mod.WeaponBuff == BuffType.BlockChanceSum)
                {
                    val += (mod.Value * 100f);
                }
            }

            return val;
        }
        return 0f;
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        bool isMeleeWeapon = weapon.BulletSpeed == 0;
        gameObject.SetActive(isMeleeWeapon);

        float value = GetValue(weapon);
        SetValue(value);
    }
}

public class ClipSizeStatBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        // Cast to int, so a fractional clip count is truncated.
        return (int)weapon.AmmoInClip;
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        bool weaponIsMelee = weapon.BulletSpeed == 0;
        // Clip size only shows for ranged weapons.
        gameObject.SetActive(!weaponIsMelee);

        float value = GetValue(weapon);
        SetValue(value);
    }
}

public class ExplosionRadiusStatBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        var instance = weapon as WeaponInstance;
        if (instance != null)
        {
            var weaponBullet = instance.WeaponType.WeaponInformation.BulletPrefab;

            if (weaponBullet == null)
                return 0f;

            var rocket = weaponBullet.GetComponent<Rocket>();
            if (rocket != null)
            {
                // The rocket's base radius is scaled by 1 plus the multiplier buff: a radius of 2
                // with a buff of 0.5 gives 3.
                return rocket.ExplosionRadius * (1f + instance.BuffAccounting.ReadBuffSum(WeaponStatBuffUtilities.ExplosionRadiusMultiplierBuff));
            }
            return 0f;
        }
        return 0f;
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        float value = GetValue(weapon);
        // Hidden for weapons whose bullet has no Rocket component, since their value is 0.
        gameObject.SetActive(value > 0);

        SetValue(value);
    }
}

public class PelletCountStatBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        var instance = weapon as WeaponInstance;
        if (instance != null)
        {
            var weaponBullet = instance.WeaponType.WeaponInformation.BulletPrefab;

            if (weaponBullet == null)
                return 0f;

            var shotgun = weaponBullet.GetComponent<ShotgunBullet>();
            if (shotgun != null)
            {
                return (int)(shotgun.NumberOfBullets + 1f * instance.BuffAccounting.ReadBuffSum(WeaponStatBuffUtilities.BulletAmountMultiplierBuff));
            }
            return 0f;
        }
        return 0f;
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        float value = GetValue(weapon);
        // Hidden unless the bullet prefab has a ShotgunBullet component.
        gameObject.SetActive(value > 0);

        SetValue(value);
    }
}

public class RangeStatBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        return weapon.Range;
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        float value = GetValue(weapon);
        SetValue(value);
    }
}

public sealed class ReloadStatBar : AbstractWeaponstatBar
{
    public override float GetValue(IWeaponStats weapon)
    {
        // Shows reload as a speed: the duration is clamped to at least 0.1 s, so 2 s gives 0.5 and
        // 0 s gives 10.
        return 1f / Mathf.Clamp(weapon.ReloadDuration, 0.1f, float.PositiveInfinity);
    }

    protected override void ApplyWeapon(IWeaponStats weapon)
    {
        bool weaponIsMelee = weapon.BulletSpeed == 0;
        gameObject.SetActive(!weaponIsMelee);


        float value = GetValue(weapon);
        SetValue(value);
    }
}
