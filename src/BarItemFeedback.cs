/*
 * An item pop-up in the item feedback bar: an image that scales in and out, a text field, and an
 * icon that marks the item's upgraded effect.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BarItemFeedback : AbstractItemFeedback
{
	[Header("Bar")]
	[SerializeField]
	private Image image;

	[SerializeField]
	private GameObject upgradeIcon;

	private bool removing;

	public override void Setup()
	{
		removing = false;
		SetTextFieldActive(false);
		SetUpgradeIconActive(false);
	}

	public override void SetImage(Sprite sprite)
	{
		image.sprite = sprite;
	}

	public override void SetHidden()
	{
		transform.localScale = Vector3.zero;
	}

	public override void ShowTween(Action callback = null)
	{
		transform.DOScale(Vector3.one, itemTween.ExpandingDuration).SetEase(itemTween.ExpandingEase).OnComplete(() => callback?.Invoke());
	}

	public override void HideTween(Action callback = null)
	{
		if (removing)
		{
			return;
		}
		removing = true;
		transform.DOKill();
		transform.DOScale(Vector3.zero, itemTween.ShrinkingDuration).SetEase(itemTween.ShrinkingEase).OnComplete(() =>
		{
			callback?.Invoke();
			ReturnToPool();
		});
	}

	public void SetUpgradeIconActive(bool active)
	{
		if (upgradeIcon != null)
		{
			upgradeIcon.SetActive(active);
		}
	}
}
