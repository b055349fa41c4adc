/*
 * A trail sprite that detaches itself, waits for the given time and then fades out over that same
 * time before destroying itself. Its total life is twice the argument, so 0.5 lasts 1 s.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public sealed class SpriteTrail : MonoBehaviour
{
	public void DestroyAfterSeconds(float timeToDestroy)
	{
		// Unparented so the trail stays where it was spawned while the spawner moves on.
		base.transform.parent = null;
		base.StartCoroutine(this.delayedDestroy(timeToDestroy));
	}

	private IEnumerator delayedDestroy(float time)
	{
		yield return new WaitForSeconds(time);
		base.transform.GetComponent<SpriteRenderer>().DOFade(0f, time).OnComplete(delegate
		{
			UnityEngine.Object.Destroy(base.gameObject);
		});
		yield break;
	}
}
