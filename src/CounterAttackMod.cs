/// <summary>
/// Returns damage to an attacker: BeforeDamage records the incoming amount, and ReceivedDamage then
/// strikes back when the final damage was zero. Apply must run before Detach, and it subscribes to
/// nothing when the weapon has no character.
/// </summary>
public class CounterAttackMod : IWeaponMod
{
	private readonly float amount;
	private KillObserver killObserver;
	private WeaponInstance myWeapon;
	private CharacterBehaviour myChar;
	private float incomingDamage;

	public CounterAttackMod(float value)
	{
		amount = value;
	}

	public void Apply(WeaponInstance instance)
	{
		myWeapon = instance;
		myChar = myWeapon.Character;
		if (myChar == null)
			return;

		myChar.BeforeDamage += RememberIncomingDamage;
		myChar.ReceivedDamage += DamagableDamaged;
	}

	private void RememberIncomingDamage(IDamagable damagable, Damage dmg)
	{
		incomingDamage = dmg.damage;
	}

	private void DamagableDamaged(IDamagable damagable, Damage dmg)
	{
		// The dealer is hit only if it is itself damageable; for example, a 20-damage hit reduced
		// to 0 with an amount of 0.5 sends 10 damage back to the dealer.
		if (dmg.dealer is IDamagable dealer && dmg.damage == 0 && incomingDamage > 0)
		{
			dealer.DealDamage(new Damage()
			{
				damage = incomingDamage * amount,
				dealer = myChar
			});
		}
	}

	public void Detach(WeaponInstance instance)
	{
		if (myChar != null)
		{
			myChar.BeforeDamage -= RememberIncomingDamage;
			myChar.ReceivedDamage -= DamagableDamaged;
		}
	}
}
