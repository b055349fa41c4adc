/// <summary>
/// Adds the chance as a WeaponPenetrate buff on the weapon's own buff accounting, keyed by this
/// mod, and removes it on Detach; Apply must run first, because Detach uses myWeapon.
/// </summary>
public class PiercingBulletMod : IWeaponMod
{
	private readonly float piercingChance;
	private WeaponInstance myWeapon;

	public PiercingBulletMod(float chance)
	{
		piercingChance = chance;
	}

	public void Apply(WeaponInstance instance)
	{
		myWeapon = instance;
		
		myWeapon.BuffAccounting.AddBuff(this, (int)BuffType.WeaponPenetrate, piercingChance);
	}

	public void Detach(WeaponInstance instance)
	{
		myWeapon.BuffAccounting.RemoveBuff(this, (int)BuffType.WeaponPenetrate);
	}
}
