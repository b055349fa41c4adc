/*
 * Plays a death effect for a visible sprite. It tips over a pooled copy of the sprite and fades it
 * out, and it throws a random number of pooled gore pieces away along the hit direction. Explode
 * picks either the normal or the starvation handling and passes it to internalDamageEffect, which
 * does nothing while the sprite is off screen. Each pooled object goes back to DDPoolFactory's
 * pool only when its DOTween fade finishes, through fadeOutSprite and then onCompleteFadeout.
 * Start must run before any Explode call, because building the copy reads the layer and the
 * transform cached there.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DeathGoreEffect : MonoBehaviour
{
	[SerializeField]
	private DeathGorePreset gorePreset = null;

	public DeathGorePreset GorePreset
	{
		get
		{
			return this.gorePreset;
		}
		set
		{
			this.gorePreset = value;
		}
	}

	/// <summary>
	/// Holds a layer index from NameToLayer, not a bit mask. createCloneForSplatter assigns it
	/// directly to the copy's gameObject.layer.
	/// </summary>
	private int layerMask;

	[SerializeField]
	private SpriteRenderer spriteRenderer = null;

	private Transform spriteRendererTransform;

	public SpriteRenderer SpriteRenderer
	{
		get
		{
			return this.spriteRenderer;
		}
		set
		{
			this.spriteRenderer = value;
		}
	}

	/// <summary>
	/// Uses the same isVisible check that internalDamageEffect uses to skip the whole effect.
	/// </summary>
	public bool WouldBeVisible
	{
		get
		{
			return this.SpriteRenderer.isVisible;
		}
	}

	private void Start()
	{
		this.layerMask = LayerMask.NameToLayer("Splatter Object");
		this.spriteRendererTransform = this.SpriteRenderer.transform;
	}

	/// <summary>
	/// Builds the sprite copy right away but runs effectMethod on it 0.1 s later through
	/// DOVirtual.DelayedCall, which runs on scaled time. The gore pieces are spawned in the same
	/// call, whether or not a copy is used.
	/// </summary>
	private void internalDamageEffect(Damage damage, Action<SpriteRenderer, Damage> effectMethod, bool useClone = true)
	{
		if (this.SpriteRenderer.isVisible)
		{
			// Copied into a local so the jump lambdas below can capture it.
			Vector3 damageDirection = damage.direction;
			if (useClone)
			{
				SpriteRenderer splatterRender = this.createCloneForSplatter();
				DOVirtual.DelayedCall(0.1f, delegate()
				{
					effectMethod(splatterRender, damage);
				}, false);
			}
			// Crits and explosive damage double the gore roll. Every other hit keeps it as rolled.
			float goreMultiplier = (!damage.isCrit && damage.damageType != DamageType.Explosive) ? 1 : 2;
			// Rolls a float between the preset's min and max. For example, with min 1 and max 5, a
			// roll of 2.3 on a crit gives 4.6.
			float goreObjectCount = UnityEngine.Random.Range((float)this.gorePreset.MinAdditionalGoreObjects, (float)this.gorePreset.MaxAdditionalGoreObjects) * goreMultiplier;
			Vector3 position = base.transform.position;
			// Compares an int against a float, so a fractional count rounds up. A count of 4.6
			// runs for i = 0 to 4, which is five pieces.
			for (int i = 0; i < goreObjectCount; i++)
			{
				Transform prefab = this.gorePreset.AdditionalGoreObjects[UnityEngine.Random.Range(0, this.gorePreset.AdditionalGoreObjects.Length)].transform;
				Transform goreInstance = DDPoolFactory.Instance.Pool.RequestInstance(prefab, null, true);
				goreInstance.position = position;
				// A per-iteration copy, so each closure keeps its own index. The scatter radius
				// grows by 0.125 per piece and is capped at 1.25 from index 10 onward.
				int pieceIndex = i;
				DeathGoreEffect.individualPieceAnimation(0f, 1f, delegate(Vector3 v)
				{
					// The distance from the damage origin to the sprite centre, divided by 17.5
					// and capped at 1.5. For example, a distance of 35 gives 2, which is capped to
					// 1.5 and adds 4.5 to the jump length.
					float distanceFactor = Mathf.Min(UnityEngine.Vector3.Distance(damage.origin, this.SpriteRenderer.bounds.center) / 17.5f, 1.5f);
					return v + (damageDirection.normalized + RandomExtension.RandomPointOnUnitCircle(Mathf.Min(1.25f, 0.125f * pieceIndex))) * (UnityEngine.Random.Range(0.6f, 1.2f) + distanceFactor * 3f);
				}, UnityEngine.Random.Range(0.25f, 0.3f), goreInstance, true);
				// The piece is the only entry in its own list. onCompleteFadeout returns it to the
				// pool through the list and then skips the second return.
				this.fadeOutSprite(2f, goreInstance, new List<Transform>
				{
					goreInstance
				});
			}
		}
	}

	private SpriteRenderer createCloneForSplatter()
	{
		Transform cloneTransform = DDPoolFactory.Instance.Pool.RequestInstance(this.GorePreset.DeathCopyPrefab.transform, null, true);
		SpriteRenderer cloneRenderer = cloneTransform.GetComponent<SpriteRenderer>();
		cloneRenderer.sprite = this.SpriteRenderer.sprite;
		cloneRenderer.sortingLayerID = this.SpriteRenderer.sortingLayerID;
		cloneRenderer.sortingOrder = this.SpriteRenderer.sortingOrder;
		cloneTransform.gameObject.layer = this.layerMask;
		Transform transform = cloneTransform.transform;
		transform.SetPositionAndRotation(this.spriteRendererTransform.position, this.spriteRendererTransform.rotation);
		transform.localScale = this.spriteRendererTransform.lossyScale;
		transform.position = this.spriteRendererTransform.position;
		return cloneRenderer;
	}

	/// <summary>
	/// Starvation deaths use internalStarvation, and every other damage type uses
	/// internalNormalDeath. Both paths still spawn the gore pieces.
	/// </summary>
	public void Explode(Damage damage, bool useClone = true)
	{
		if (damage.damageType != DamageType.Starvation)
		{
			this.internalDamageEffect(damage, new Action<SpriteRenderer, Damage>(this.internalNormalDeath), useClone);
		}
		else
		{
			this.internalDamageEffect(damage, new Action<SpriteRenderer, Damage>(this.internalStarvation), useClone);
		}
	}

	/// <summary>
	/// Spawns splatter particles only when the preset has them and the chance roll passes. The
	/// particles are parented to the copy so they move with it, and they are listed so they return
	/// to the pool when the copy's fade ends.
	/// </summary>
	private void internalNormalDeath(SpriteRenderer splatterRender, Damage damage)
	{
		List<Transform> objectsToBackPool = new List<Transform>();
		Transform splatterTransform = splatterRender.transform;
		if (this.GorePreset.SplatterParticles != null && UnityEngine.Random.value < this.GorePreset.SplatterParticlesChance)
		{
			Transform particlesTransform = DDPoolFactory.Instance.Pool.RequestInstance(this.GorePreset.SplatterParticles.transform, null, true);
			particlesTransform.parent = splatterTransform;
			particlesTransform.localScale = Vector3.one;
			Bounds bounds = splatterRender.bounds;
			// Places the particles halfway between the copy's bounds centre and the bounds point
			// closest to a random nearby offset, with a random z rotation.
			particlesTransform.SetPositionAndRotation((bounds.center + bounds.ClosestPoint(particlesTransform.position + RandomExtension.RandomPointOnUnitCircle(1f))) / 2f, Quaternion.Euler(0f, 0f, UnityEngine.Random.Range(0, 360)));
			objectsToBackPool.Add(particlesTransform);
		}
		// The body falls toward the side the hit pushes it. A hit with negative x rotates it to
		// +90 degrees, any other hit to -90, and both get a ±10 degree jitter.
		float z = ((damage.direction.x < 0f) ? 90f : -90f) + UnityEngine.Random.Range(-10f, 10f);
		splatterTransform.DORotate(new Vector3(0f, 0f, z), 0.35f, RotateMode.Fast).SetEase(Ease.OutCubic).SetUpdate(false);
		// The jump target is 0.6 to 1.2 units along the hit direction, plus the origin distance
		// divided by 17.5 and capped at 1. PathfindingHelper.ClosestPosition then snaps the
		// target. The rotation flag is false because the DORotate above already turns the body.
		DeathGoreEffect.individualPieceAnimation(0f, 1f, (Vector3 pos) => PathfindingHelper.ClosestPosition(pos + damage.direction.normalized * (UnityEngine.Random.Range(0.6f, 1.2f) + Mathf.Min(UnityEngine.Vector3.Distance(damage.origin, splatterRender.bounds.center) / 17.5f, 1f))), UnityEngine.Random.Range(0.25f, 0.3f), splatterTransform, false);
		// Fades over 4 s. The particles return to the pool before the copy.
		this.fadeOutSprite(4f, splatterTransform, objectsToBackPool);
	}

	/// <summary>
	/// Only tips the copy to a random side and fades it. It adds no particles and no jump, and
	/// passes a null list, so only the copy returns to the pool.
	/// </summary>
	private void internalStarvation(SpriteRenderer splatterRender, Damage damage)
	{
		float angle = (UnityEngine.Random.value <= 0.5f) ? 90f : -90f;
		angle += UnityEngine.Random.Range(-10f, 10f);
		Transform splatterTransform = splatterRender.transform;
		splatterTransform.DORotate(new Vector3(0f, 0f, angle), 0.35f, RotateMode.Fast).SetEase(Ease.OutCubic).SetUpdate(false);
		this.fadeOutSprite(4f, splatterTransform, null);
	}

	/// <summary>
	/// Computes the jump target once, from the object's current position. The int overload of
	/// Random.Range excludes its max, so the jump count is always 1.
	/// </summary>
	private static void individualPieceAnimation(float jumpPowerMin, float jumpPowerMax, Func<Vector3, Vector3> jumpPositionModifier, float duration, Transform objectToAnimate, bool rotate = true)
	{
		objectToAnimate.DOJump(jumpPositionModifier(objectToAnimate.position), UnityEngine.Random.Range(jumpPowerMin, jumpPowerMax), UnityEngine.Random.Range(1, 2), duration, false);
		if (rotate)
		{
			// The int Random.Range here gives a whole-degree angle from 0 to 179.
			objectToAnimate.DORotate(new Vector3(0f, 0f, UnityEngine.Random.Range(0, 180)), duration, RotateMode.Fast);
		}
	}

	/// <summary>
	/// Fades the alpha to 0 with InQuad. On completion it restores the colour saved before the
	/// fade, so the pooled instance comes back opaque, and then hands the objects to the pool.
	/// </summary>
	private void fadeOutSprite(float time, Transform objectToFadeOut, List<Transform> objectsToBackPool)
	{
		SpriteRenderer splatterFade = objectToFadeOut.GetComponent<SpriteRenderer>();
		Color initialColor = splatterFade.color;
		if (splatterFade != null)
		{
			splatterFade.DOFade(0f, time).SetEase(Ease.InQuad).OnComplete(delegate()
			{
				splatterFade.color = initialColor;
				DeathGoreEffect.onCompleteFadeout(objectToFadeOut, objectsToBackPool);
			});
		}
	}

	/// <summary>
	/// Unparents and returns each listed object first, so that particles attached to the copy are
	/// detached before the copy goes back. The faded object itself is returned only if it was not
	/// already in the list, which prevents a double return.
	/// </summary>
	private static void onCompleteFadeout(Transform objectToFadeOut, List<Transform> objectsToBackPool)
	{
		if (objectsToBackPool != null)
		{
			foreach (Transform instance in objectsToBackPool)
			{
				instance.parent = null;
				DDPoolFactory.Instance.Pool.ReturnInstance(instance);
			}
		}
		if (objectToFadeOut != null)
		{
			if (objectsToBackPool == null || !objectsToBackPool.Contains(objectToFadeOut.transform))
			{
				DDPoolFactory.Instance.Pool.ReturnInstance(objectToFadeOut);
			}
		}
	}
}
