/*
 * Refills one energy type to its maximum when a kill reported by the KillObserver passes a random
 * roll. The kill must be a StupidEnemy, made by the weapon's character while this weapon fills its
 * weapon slot. Apply looks up the observer and subscribes, and Detach unsubscribes only if that
 * lookup found one.
 */
using System;
using UnityEngine;

public class EnergyRefillOnKillMod : IWeaponMod
{
	private readonly float dropCHance;
	private KillObserver killObserver;
	private WeaponInstance myWeapon;
	private readonly EnergyType energy;

	public EnergyRefillOnKillMod(float chance, EnergyType energy)
	{
		dropCHance = chance;
		this.energy = energy;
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
		// Random.value lies in [0,1], so a chance of 0.25 lets about a quarter of kills through
		// and a chance of 1 lets every kill through.
		if (UnityEngine.Random.value > dropCHance)
		{
			return;
		}
		
		if (damageDealer == null)
		{
			return;
		}

		if (damagable is IEnemy && myWeapon.Character == damageDealer && myWeapon.Character.Character.Stats.WeaponItemSlot == myWeapon)
		{
			// There are objects that are IEnemy but are not StupidEnemies anyway!
			if (!(damagable as StupidEnemy))
			{
				return;
			}
		
			energy.AvailableTokens = energy.MaxAmount;
		}
	}
}
