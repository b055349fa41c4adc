/// <summary>
/// Adds a fixed adjustment to one WeaponBuffs entry in a weapon's BuffAccounting on Apply, keyed by
/// this mod object, and removes that entry on Detach.
/// </summary>
public class WeaponStatsMod : IWeaponMod
{
    private readonly float valueAdjustment;
    private readonly WeaponBuffs weaponBuff;

    public WeaponStatsMod(WeaponBuffs buffType, float valueAdjustment)
    {
        weaponBuff = buffType;
        this.valueAdjustment = valueAdjustment;
    }

    public void Apply(WeaponInstance weapon)
    {
        weapon.BuffAccounting.AddBuff(this, (int)weaponBuff, valueAdjustment);
    }

    public void Detach(WeaponInstance weapon)
    {
        weapon.BuffAccounting.RemoveBuff(this, (int)weaponBuff);
    }
}
