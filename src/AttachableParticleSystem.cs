/*
 * Makes a particle object copy a target's position every frame without being parented to it, and
 * plays an attach sound. The object destroys itself after lifetime seconds or once the target is
 * gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Particle, that follows a target like a child, but is independent from this target
/// </summary>
public sealed class AttachableParticleSystem : MonoBehaviour {
	[SerializeField] private VariableSound soundOnAttach;
	[SerializeField] private float lifetime;
	float timeAlive = 0;

	private Transform target;

	public void FollowTransform(Transform _target) {
		target = _target;

		// A null target returns before the coroutine starts, so this object is then never
		// destroyed by this code.
		if (target == null) {
			return;
		}
		GameObjectSingleton<SoundSpawner>.Instance.PlaySound(soundOnAttach, target.position);
		StartCoroutine(Follow());
	}

	private IEnumerator Follow() {
		// A lifetime of −1 keeps following until the target is destroyed.
		while (timeAlive < lifetime || lifetime == -1) //-1 for endless following
		{
			if (target == null || target.Equals(null)) {
				break;
			}

			transform.position = target.position;
			timeAlive += Time.deltaTime;
			yield return null;
		}
		Destroy(gameObject);
	}
}
