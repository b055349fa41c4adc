/*
 * Instantly reloads the weapon on a share of kills reported by the KillObserver. The kill must be
 * an IEnemy, made by the weapon's character while this weapon fills its slot. Apply subscribes and
 * Detach unsubscribes.
 */
using System;

public class InstantReloadOnKillMod : IWeaponMod
{
	private readonly float reloadChanceOnKill;
	private KillObserver killObserver;
	private WeaponInstance myWeapon;

	public InstantReloadOnKillMod(float chance)
	{
		reloadChanceOnKill = chance;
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
		// The roll happens before the other checks; a chance of 0.3 passes about 30% of events,
		// and 1 passes all of them.
		if (UnityEngine.Random.value > reloadChanceOnKill)
		{
			return;
		}
		
		if (damageDealer == null)
		{
			return;
		}

		if (damagable is IEnemy && myWeapon.Character == damageDealer && myWeapon.Character.Character.Stats.WeaponItemSlot == myWeapon)
		{
			myWeapon.InstantReload();
		}
	}
}
