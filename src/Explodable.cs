/*
 * Explosion logic for a 2D object. Explode spawns an optional effect and collects nearby
 * colliders. It plays an optional sound, pushes enemies outward and queues damage for each
 * collected target. It then raises OnExploded and hands the object to destructionHandling. Both
 * handling steps are virtual; by default the object goes back to the shared pool. EnemyPushEffect
 * tweens transforms away from a point and is also used by Rocket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

using UnityEngine;

public class Explodable : MonoBehaviour
{
	[SerializeField] protected int damage;
	[SerializeField] protected GameObject explosion;
	[SerializeField] protected LayerMask layermask;
	[SerializeField] protected LayerMask overrideLayermask;
	[SerializeField] protected bool useOverrideLayer;
	[SerializeField] protected DamageType defaultDamageType;
	[SerializeField] protected VariableSound variableSound;

	public bool UseOverrideLayer
	{
		get { return useOverrideLayer;}
		set { useOverrideLayer = value;}
	}

	public int Damage
	{
		get { return damage;}
		set { damage = value;}
	}

	public void ChangeLayerMask(LayerMask newMask)
	{
		layermask = newMask;
	}

	/// <summary>
	/// The damage field is overwritten with the given value first. The query circle is twice the
	/// radius, but only colliders whose transform lies within radius are kept. The 100-slot buffer
	/// caps how many colliders are considered.
	/// </summary>
	public void Explode(float rad, int damage, IDamageDealer damageDealer, LayerMask overrideMask)
	{
		this.damage = damage;

		float radius = rad;

		var myTrans = transform;
		var myPos = myTrans.position;

		if (explosion != null) Instantiate(explosion, myPos, myTrans.rotation);

		int hitColliders = Physics2D.OverlapCircleNonAlloc(myPos, radius * 2f, allocedCollider2D, overrideMask);

		var targets = new List<Collider2D>();

		for (int i = 0; i < hitColliders; i++)
		{
			var col   = allocedCollider2D[i];
			var colTr = col.transform;
			var dist  = Vector2.Distance(myPos, colTr.position);
			if (dist <= radius) targets.Add(col);
		}

		if (variableSound != null) GameObjectSingleton<SoundSpawner>.Instance.PlaySound(variableSound, myPos);


		EnemyPushEffect.PushEnemies(targets.ToArray(), myPos, 2);
		
		// Damage is only queued here, so OnExploded and destructionHandling run before most hits
		// land.
		targetHandling(damage, damageDealer, myPos, targets);
		OnExploded?.Invoke();
		
		destructionHandling(myTrans);
	}

	protected virtual void destructionHandling(Transform myTrans)
	{
		GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(myTrans);
	}

	protected virtual void targetHandling(int damage, IDamageDealer damageDealer, Vector3 myPos, List<Collider2D> targets)
	{
		int i = 0;

		foreach (Collider2D t in targets)
		{
			// Each target is hit i times deltaTime after the first; for example, the third target
			// waits 2 * deltaTime. A target destroyed before its call runs is skipped.
			DOVirtual.DelayedCall(i * Time.deltaTime, () =>
			{
				if (t == null || t.Equals(null)) return;

				var damagable = t.GetComponent<IDamagable>();
				if (damagable == null) return;

				var direction = t.transform.position - myPos;
				damagable.DealDamage(new Damage()
				{
					damage     = damage,
					isCrit     = false,
					direction  = direction,
					origin     = myPos,
					dealer     = damageDealer,
					damageType = defaultDamageType
				});
			});
			i++;
		}
	}

	public void Explode(float rad, int damage, IDamageDealer damageDealer)
	{
		// Uses layermask unless useOverrideLayer is set, in which case overrideLayermask is used.
		Explode(rad, damage, damageDealer, !useOverrideLayer ? layermask : overrideLayermask);
	}
	public event Action OnExploded;

	private readonly Collider2D[] allocedCollider2D = new Collider2D[100];
}

public class EnemyPushEffect
{
	
	public static void PushEnemies(Collider2D[] enemies, Vector3 origin, float pushforce)
	{
		int i = 0;
		foreach (var enemy in enemies)
		{
			// Only colliders carrying a StupidEnemy component are pushed. Each push waits 0.1 *
			// deltaTime for every pushed enemy before it.
			if(enemy.GetComponent<StupidEnemy>() == null) continue;
			var tweenIndex  = i;
			
			DOVirtual.DelayedCall(.1f * Time.deltaTime * tweenIndex   , () =>
			{
				PushEnemyFromOrigin(enemy.transform, origin, pushforce, .66f);
			});
			
			i++;
		}

	}

	public static void PushEnemyFromOrigin(Transform enemy, Vector3 origin, float pushforce, float duration = .66f)
	{
		Vector3 direction = enemy.position - origin;
		PushEnemy(enemy, direction, pushforce, duration);
	}
	
	public static void PushEnemy(Transform transform, Vector3 direction, float pushforce, float duration)
	{
		// Example: with an origin of (0,0), an enemy at (3,4) and a pushforce of 2, the end point
		// is (4.2, 5.6). That point is then passed through PathfindingHelper.ClosestPosition.
		// DOKill cancels earlier tweens on the transform so that pushes do not stack.
		Vector3 endposition = (transform.position + direction.normalized * pushforce);
		
		var ev = PathfindingHelper.ClosestPosition(endposition);
		
		transform.DOKill();
		transform.DOMove(ev, duration).SetUpdate(UpdateType.Fixed);
	}
}
