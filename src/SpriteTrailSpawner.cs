/*
 * While its coroutine runs, instantiates a random SpriteTrail prefab as a child every
 * trailfrequency seconds and tells it to destroy itself after trailduration. The coroutine starts
 * from OnEnable.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class SpriteTrailSpawner : MonoBehaviour
{
	[SerializeField]
	private float trailfrequency;

	[SerializeField]
	private float trailduration;

	[SerializeField]
	private SpriteTrail[] spriteTrails;

	private void OnEnable()
	{
		this.spawnTrail();
	}

	private void spawnTrail()
	{
		base.StartCoroutine(this.spawnTrailRoutine());
	}

	private IEnumerator spawnTrailRoutine()
	{
		// One cached wait is reused for every interval, so the first trail appears only after a
		// full interval.
		WaitForSeconds wait = new WaitForSeconds(this.trailfrequency);
		for (;;)
		{
			yield return wait;
			// The int Random.Range excludes its max, so every index in spriteTrails can be picked.
			UnityEngine.Object.Instantiate<SpriteTrail>(this.spriteTrails[UnityEngine.Random.Range(0, this.spriteTrails.Length)], base.transform).DestroyAfterSeconds(this.trailduration);
		}
	}
}
