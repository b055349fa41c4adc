/// <summary>
/// Fires an enemy's DeathGore explosion on each damage event from the KillObserver in which this
/// weapon's character, with this weapon in its slot, hit a StupidEnemy. The constructor value is
/// not stored.
/// </summary>
public class GoreOnDamage : IWeaponMod
{
	private KillObserver killObserver;
	private WeaponInstance myWeapon;

	public GoreOnDamage(float value)
	{
	}

	public void Apply(WeaponInstance instance)
	{
		myWeapon = instance;
		killObserver = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<KillObserver>();
		if (killObserver != null)
		{
			killObserver.DamagedDamagable += OnDamaged;
		}
	}

	private void OnDamaged(IDamagable damagable, Damage damage)
	{
		if (damagable is StupidEnemy enemy && myWeapon.Character == damage.dealer && myWeapon.Character.Character.Stats.WeaponItemSlot == myWeapon)
		{
			// Equals(null) also catches Unity objects that have been destroyed but are still
			// referenced.
			if (enemy == null || enemy.Equals(null))
			{
				return;
			}
			DamageRepresentation representation = enemy.GetComponent<DamageRepresentation>();
			if (representation == null)
			{
				return;
			}

			// The copy keeps every field of the incoming damage but sets isCrit, so the gore
			// explosion receives it as a crit.
			Damage criticalDmg = new Damage()
			{
				damage = damage.damage,
				damageType = damage.damageType,
				dealer = damage.dealer,
				direction = damage.direction,
				isCrit = true,
				origin = damage.origin
			};

			representation.DeathGore.Explode(criticalDmg, false);
		}
	}

	public void Detach(WeaponInstance instance)
	{
		if (killObserver != null)
		{
			killObserver.DamagedDamagable -= OnDamaged;
		}
	}
}
