/*
 * Reacts to each weapon hit point. It damages every IDamagable other than a CharacterBehaviour
 * near the point with buff-scaled weapon damage, spawns the optional effect prefab, and passes the
 * StupidEnemy colliders within the full radius to EnemyPushEffect.PushEnemies with a strength of
 * 2. Apply subscribes to HasHit and Detach unsubscribes.
 */
using System.Linq;
using UnityEngine;

public class KnockbackOnImpact : IWeaponMod
{
	private readonly float knockbackRadius;
	private KillObserver killObserver;
	private WeaponInstance myWeapon;
	private readonly GameObject effectPrefab;

	public KnockbackOnImpact(float radius, GameObject effectPrefab)
	{
		knockbackRadius = radius;
		this.effectPrefab = effectPrefab;
	}

	public void Apply(WeaponInstance instance)
	{
		myWeapon = instance;
		myWeapon.HasHit += DoKnockback;
    }

    private void DoKnockback(Vector2 obj)
    {
        // The damage area is half of knockbackRadius, so a radius of 4 damages within 2 units but
        // pushes within 4.
        IDamagable[] struck =
        (from t in Physics2D.OverlapCircleAll(obj, knockbackRadius / 2)
         select t.GetComponent<IDamagable>() into t
         where t != null && !(t is CharacterBehaviour)
         select t).ToArray();

        // A Damage buff sum of 0.3 gives a factor of 1.3, which turns weapon damage 10 into 13
        // before CalculatedDamage runs.
        float buffAdjust = (1.0f + myWeapon.Character.BuffAccounting.ReadBuffSum(BuffType.Damage));
        Damage dmg = myWeapon.AttackExecuter.CalculatedDamage(myWeapon.Damage * buffAdjust);
        foreach (IDamagable damagable in struck)
        {
            damagable.DealDamage(dmg);
        }

        if (effectPrefab != null)
        {
            Object.Instantiate(effectPrefab, obj, Quaternion.identity);
        }

        // A second, full-radius overlap picks the colliders to push, separate from the half-radius
        // damage query.
        Collider2D[] collidersInRadius = Physics2D.OverlapCircleAll(obj, knockbackRadius);
        EnemyPushEffect.PushEnemies((from t in collidersInRadius
                                     where t.GetComponent<IDamagable>() is StupidEnemy
                                     select t).ToArray(), obj, 2f);
    }

    public void Detach(WeaponInstance instance)
	{
		if (myWeapon != null)
		{
			myWeapon.HasHit -= DoKnockback;
		}
	}
}
