/*
 * Pooled world-space sprite feedback. Setup resets it and caches its transform, ShowTween scales
 * it from zero to one, and HideTween scales it down and then returns it to the pool. The removing
 * flag makes only the first HideTween after Setup count, and the follow coroutine uses the
 * transform cached in Setup.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public class WorldSpaceItemFeedback : AbstractItemFeedback
{
	[Header("Renderer")]
	[SerializeField]
	private SpriteRenderer spriteRend;

	private bool removing;

	private Coroutine followingRoutine;

	private Transform tran;

	public override void Setup()
	{
		removing = false;
		tran = base.transform;
		SetTextFieldActive(false);
	}

	public override void SetImage(Sprite sprite)
	{
		spriteRend.sprite = sprite;
	}

	public override void SetHidden()
	{
		base.transform.localScale = Vector3.zero;
	}

	public override void ShowTween(Action callback = null)
	{
		TweenCallback onShown = delegate
		{
			callback?.Invoke();
		};
		base.transform.DOScale(Vector3.one, itemTween.ExpandingDuration).SetEase(itemTween.ExpandingEase).OnComplete(onShown);
	}

	public override void HideTween(Action callback = null)
	{
		// While a hide is already running, later calls do nothing and their callbacks never run.
		if (!removing)
		{
			TweenCallback onHidden = delegate
			{
				callback?.Invoke();
				ReturnToPool();
			};
			// Kills any show tween still running, so the two scale tweens don't fight.
			base.transform.DOKill();
			base.transform.DOScale(Vector3.zero, itemTween.ShrinkingDuration).SetEase(itemTween.ShrinkingEase).OnComplete(onHidden);
			removing = true;
		}
	}

	public void SetFollowTarget(Transform target, Vector3 offset)
	{
		StartCoroutine(FollowRoutine(target, offset));
	}

	private IEnumerator FollowRoutine(Transform target, Vector3 offset)
	{
		// A destroyed target compares equal to null in Unity, which ends the follow loop.
		while (target != null)
		{
			tran.position = target.position + offset;
			yield return null;
		}
	}
}
