/*
 * Calls the subclass's tick on a repeating timer while the object is enabled, and gives tick a way
 * to gather components of type T from colliders inside a circle around the object on the chosen
 * layers. OnEnable caches the transform and starts the timer; OnDisable sets a flag that stops
 * ticks until the next enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class PulsingAreaOfEffect : MonoBehaviour
{
	[SerializeField]
	protected LayerMask effectLayerMask;
	[SerializeField]
	protected float effectInterval;
	[SerializeField]
	protected float effectRadius;
	public bool IsActive { get; set; } = true;
	public float EffectRadius
	{
		get
		{
			return effectRadius;
		}
		set
		{
			effectRadius = value;
		}
	}

	public float EffectInterval
	{
		get
		{
			return effectInterval;
		}
		set
		{
			effectInterval = value;
		}
	}

	public LayerMask EffectLayerMask
	{
		get
		{
			return effectLayerMask;
		}
		set
		{
			effectLayerMask = value;
		}
	}

	private Transform trans;
	private bool wasDisabled;
	private Coroutine effectCoroutine;

	protected virtual void OnEnable ()
	{
		wasDisabled = false;
		this.trans = base.transform;
		effectCoroutine = StartCoroutine (this.effectRoutine ());
		this.onEnableImpl ();
	}

	protected virtual void onEnableImpl ()
	{

	}

	protected IEnumerator effectRoutine ()
	{
		// Waits one frame before the first tick; after that, each tick is followed by
		// effectInterval seconds, read again on every pass.
		yield return null;
		while (true)
		{
			if (this.IsActive && !wasDisabled)
			{
				this.tick ();
			}
			yield return new WaitForSeconds (this.effectInterval);
		}
	}

	protected void OnDisable ()
	{
		wasDisabled = true;
		if (effectCoroutine != null)
		{
			StopCoroutine (effectCoroutine);
			effectCoroutine = null;
		}
		this.onDisableImpl ();
	}

	protected virtual void onDisableImpl ()
	{

	}

	protected abstract void tick ();

	protected T[] targetsInArea<T> ()
	{
		return this.targetsInArea<T> (this.effectRadius);
	}

	protected T[] targetsInArea<T> (float radius)
	{
		// trans is set only in OnEnable, so this needs OnEnable to have run first.
		Collider2D[] hits = Physics2D.OverlapCircleAll (trans.position, radius, this.effectLayerMask.value);
		List<T> targets = new List<T> (hits.Length);
		Collider2D[] colliders = hits;
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider2D collider2D = colliders [i];
			// An object with two colliders in range is added twice.
			T target = collider2D.GetComponent <T>();
			if (target != null)
			{
				targets.Add (target);
			}
		}
		return targets.ToArray ();
	}
}
