/*
 * Keeps a bar of pooled feedback icons under content. The bar scales open when the first icon
 * arrives and shrinks once the list is empty again. RemoveFeedback drops an icon from
 * CurrentFeedbacks at once, but the close check waits for its hide tween to finish, so an icon
 * added meanwhile keeps the bar open.
 */
using DG.Tweening;
using ZENRIVAN.OptimizationTools;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemFeedbackPanel : MonoBehaviour
{
	[SerializeField]
	private PanelTweenSetting barTween;

	[SerializeField]
	private Transform barTrans;

	[SerializeField]
	private Transform content;

	[SerializeField]
	private BarItemFeedback prefab;

	private GameObjectPool pool;

	private readonly List<BarItemFeedback> CurrentFeedbacks = new List<BarItemFeedback>();

	private void Start()
	{
		pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;
		// Destroys any children left in content by the scene, then shrinks the bar so it starts
		// out closed.
		foreach (object child in content)
		{
			UnityEngine.Object.Destroy(((Transform)child).gameObject);
		}
		CloseBar();
	}

	public BarItemFeedback AddFeedback(Sprite sprite, float duration)
	{
		// The bar is only expanded when this is the first live icon.
		if (CurrentFeedbacks.Count == 0)
		{
			barTrans.DOScale(Vector3.one, barTween.ExpandingDuration).SetEase(barTween.ExpandingEase);
		}
		Transform feedbackTransform = pool.RequestInstance(prefab.transform);
		BarItemFeedback newFeedback = feedbackTransform.GetComponent<BarItemFeedback>();
		feedbackTransform.SetParent(content);
		newFeedback.Setup();
		newFeedback.SetImage(sprite);
		newFeedback.SetHidden();
		newFeedback.ShowTween();
		if (duration > 0f)
		{
			DOVirtual.DelayedCall(duration, delegate
			{
				RemoveFeedback(newFeedback);
			});
		}
		CurrentFeedbacks.Add(newFeedback);
		return newFeedback;
	}

	public void RemoveFeedback(BarItemFeedback feedback)
	{
		Action callback = delegate
		{
			CheckForAutoClose();
		};
		// The callback runs after the shrink ends, and by then the list has already lost this
		// entry.
		feedback.HideTween(callback);
		CurrentFeedbacks.Remove(feedback);
	}

	private void CheckForAutoClose()
	{
		if (CurrentFeedbacks.Count == 0)
		{
			CloseBar();
		}
	}

	private void CloseBar()
	{
		barTrans.DOScale(Vector3.zero, barTween.ShrinkingDuration).SetEase(barTween.ShrinkingEase);
	}
}
