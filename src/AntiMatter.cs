/*
 * Runs a timed field that pulls nearby enemies toward its centre, damages everything in range on
 * each tick and ends in an explosion. Setup must be called first: it stores the dealer and damage,
 * fades the disintegration effect over 1.25 s and schedules Explode after duration. Each tick
 * pulls enemies not already in debuffedUnits and gives each a Dodge buff of 0 that a 0.25 s
 * delayed call removes. debuffedUnits and debuffTweens are shared by tick and OnDestroy, which
 * kills pending tweens and strips any buffs still applied.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AntiMatter : PulsingAreaOfEffect
{
	private float damagePerSecond = 50;
	[SerializeField]
	private GameObject antiMatterExplosion;
	[SerializeField]
	private float damageRadius;
	[SerializeField]
	private float duration;
	[SerializeField]
	private float pullForce = 1f;
	[SerializeField]
	private _2dxFX_DesintegrationFX effect;
	private int explosionDamage;
	[SerializeField]
	private float explosionRadius;

	private HashSet<EntityBuffs> debuffedUnits = new HashSet<EntityBuffs>();
	private HashSet<Tween> debuffTweens = new HashSet<Tween>();
	private IDamageDealer myDealer;

	public void Setup(IDamageDealer dealer, float damage)
	{
		myDealer = dealer;
		explosionDamage = (int)damage;
		// The tick damage is a fiftieth of the passed damage, while the explosion gets the full
		// value truncated to an int; for example, 100 gives 2 per tick and 100 on explosion.
		damagePerSecond = damage / 50f;
		// Both sets are cleared so entries from an earlier Setup call do not carry over.
		debuffedUnits.Clear();
		debuffTweens.Clear();
		DOTween.To(() => effect.Desintegration, x => effect.Desintegration = x, 0, 1.25f);
		DOVirtual.DelayedCall(duration, Explode);
	}

	private void Explode()
	{
		Instantiate(antiMatterExplosion, transform.position, Quaternion.identity)
			.GetComponent<Explodable>()
			.Explode(explosionRadius, explosionDamage, myDealer);
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		// Make sure that every tween gets stopped before we leave.
		foreach (Tween debuffTween in debuffTweens)
		{
			if (debuffTween == null)
				continue;
			debuffTween.Kill();
		}

		foreach (EntityBuffs buffs in debuffedUnits)
			if (buffs != null)
				buffs.BuffAccounting.RemoveBuff(this, (int) BuffType.Dodge);
	}

	protected override void tick()
	{
		// Null tween entries are dropped each tick so they do not pile up in the set.
		debuffTweens.RemoveWhere(t => t == null);
		foreach (IDamagable target in targetsInArea<IDamagable>())
		{
			StupidEnemy enemy = target as StupidEnemy;
			if (enemy == null)
				continue;
			EntityBuffs buffs = enemy.GetComponent<EntityBuffs>();
			// An enemy stays in debuffedUnits until its delayed call removes it, so it is pulled
			// at most once per 0.25 s window.
			if (debuffedUnits.Contains(buffs))
				continue;
			Transform unit = enemy.transform;
			Vector3 unitPos = unit.position;
			Vector3 dirOfAttack = (unitPos - transform.position);
			// Subtracting the centre-to-unit direction moves the unit pullForce units toward the
			// centre; a unit at (3,0) with the centre at the origin and pullForce 1 targets (2,0).
			Vector3 newPos = unitPos - dirOfAttack.normalized * pullForce;
			newPos = PathfindingHelper.ClosestPosition(newPos);
			unit
				.DOMove(newPos, 0.25f)
				.SetEase(Ease.Linear);
			buffs?.BuffAccounting.AddBuff(this, (int) BuffType.Dodge, 0f);
			debuffedUnits.Add(buffs);
			Tween tween = DOVirtual.DelayedCall(.25f, () =>
			{
				if (buffs != null)
				{
					buffs.BuffAccounting.RemoveBuff(this, (int) BuffType.Dodge);
					debuffedUnits.Remove(buffs);
				}
			});
			debuffTweens.Add(tween);
		}
		// Damage uses its own damageRadius query and hits every IDamagable in it, not only the
		// StupidEnemy units that were pulled.
		foreach (IDamagable target in targetsInArea<IDamagable>(damageRadius))
			target.DealDamage(new Damage()
			{
				damage =  damagePerSecond,
				dealer = myDealer,
				damageType = DamageType.Normal
			});
	}
}
