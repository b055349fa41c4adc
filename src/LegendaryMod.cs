/// <summary>
/// Stores the weapon on Apply and does nothing else; Detach is empty.
/// </summary>
public class LegendaryMod : IWeaponMod
{
	private WeaponInstance myWeapon;

	public LegendaryMod()
	{

	}

	public void Apply(WeaponInstance instance)
	{
		myWeapon = instance;
	}

	private void onDamageDealt(IDamagable damagable, Damage damage)
	{
	}

	public void Detach(WeaponInstance instance)
	{
	}
}
