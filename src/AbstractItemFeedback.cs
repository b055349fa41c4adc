/*
 * Base of the pooled pop-ups that show an item's icon (in the item bar or in the world): the
 * subclass shows the image and tweens it in and out with the item tween setting; this base holds the
 * optional text field and returns the pop-up to the pool.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public abstract class AbstractItemFeedback : MonoBehaviour
{
	[Header("Feedback")]
	[SerializeField]
	protected PanelTweenSetting itemTween;

	[SerializeField]
	private TMP_Text textField;

	public abstract void Setup();

	public abstract void SetImage(Sprite sprite);

	public abstract void SetHidden();

	public abstract void ShowTween(Action callback = null);

	public abstract void HideTween(Action callback = null);

	public void SetTextFieldActive(bool active)
	{
		if (textField != null)
		{
			textField.gameObject.SetActive(active);
		}
	}

	public void SetText(string text)
	{
		if (textField != null)
		{
			textField.text = text;
		}
	}

	public void ReturnToPool()
	{
		transform.DOKill();
		GameObjectSingleton<DDPoolFactory>.Instance.Pool.ReturnInstance(transform);
	}
}
