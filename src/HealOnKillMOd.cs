/// <summary>
/// Heals the character by a fixed amount on each kill reported by the KillObserver. The kill must
/// be an IEnemy, made by the weapon's character while this weapon fills its weapon slot. Apply must
/// run first, because the handler reads myWeapon.
/// </summary>
public class HealOnKillMOd : IWeaponMod
{
	private readonly float amount;
	private KillObserver killObserver;
	private WeaponInstance myWeapon;

	public HealOnKillMOd(float value)
	{
		amount = value;
	}

	public void Apply(WeaponInstance instance)
	{
		myWeapon = instance;
		killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
		if (killObserver != null)
		{
			killObserver.DestroyedDamagable += DamagableDestroyed;
		}

	}

	public void Detach(WeaponInstance instance)
	{
		if (killObserver != null)
		{
			killObserver.DestroyedDamagable -= DamagableDestroyed;
		}
	}

	private void DamagableDestroyed(IDamagable damagable, IDamageDealer damageDealer)
	{
		if (damageDealer == null)
		{
			return;
		}

		// The slot check keeps a mod on an unequipped weapon from healing when another weapon
		// makes the kill.
		if (damagable is IEnemy && myWeapon.Character == damageDealer && myWeapon.Character.Character.Stats.WeaponItemSlot == myWeapon)
		{
			myWeapon.Character.Character.Stats.Heal(amount);
		}
	}
}
