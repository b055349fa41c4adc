/*
 * Shows sprite feedback for items, either as icons in the UI bar run by ItemFeedbackPanel or as
 * pooled sprites placed in the world. Start fetches the panel and the object pool through
 * singletons, so it must run before any Place or Remove call. The two world helpers first find an
 * anchor point, either a pivot child or the centre of the capsule collider, and then hand it to
 * PlaceWorldFeedback. With follow set, the new instance also tracks that transform every frame.
 */
using DG.Tweening;
using ZENRIVAN.OptimizationTools;
using UnityEngine;

public class ItemFeedbackManager : MonoBehaviour
{
	[SerializeField]
	private WorldSpaceItemFeedback worldSpacePrefab;

	private ItemFeedbackPanel ItemFeedbackPanel;

	private GameObjectPool pool;

	[SerializeField]
	private Sprite debug1;

	[SerializeField]
	private float debug1Time;

	[SerializeField]
	private Sprite debug2;

	[SerializeField]
	private float debug2Time;

	[SerializeField]
	private Sprite debug3;

	private BarItemFeedback debugPermaObject;

	private BarItemFeedback toothpaste;

	[SerializeField]
	private Sprite debugMouse;

	[SerializeField]
	private float debugMouseTime;

	[SerializeField]
	private Sprite debugMouse2;

	[SerializeField]
	private float debugMouse2Time;

	private void Start()
	{
		ItemFeedbackPanel = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackPanel>();
		pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;
	}

	public AbstractItemFeedback PlaceBarFeedback(Sprite sprite, float duration)
	{
		return ItemFeedbackPanel.AddFeedback(sprite, duration);
	}

	public void RemoveBarFeedback(BarItemFeedback feedback)
	{
		ItemFeedbackPanel.RemoveFeedback(feedback);
	}

	/// <summary>
	/// Returns null when neither pivotParent nor its children carry an ItemWorldSpaceFeedbackPivot,
	/// so callers must check the result.
	/// </summary>
	public AbstractItemFeedback PlaceWorldFeedbackOnPivot(Sprite sprite, float duration, Transform pivotParent, bool follow = false)
	{
		ItemWorldSpaceFeedbackPivot feedbackPivot = pivotParent.GetComponentInChildren<ItemWorldSpaceFeedbackPivot>();
		if (feedbackPivot == null)
		{
			return null;
		}
		WorldSpaceItemFeedback worldSpaceItemFeedback = PlaceWorldFeedback(sprite, duration, feedbackPivot.transform.position) as WorldSpaceItemFeedback;
		if (follow)
		{
			// The offset is zero because the instance was already placed exactly at the pivot.
			worldSpaceItemFeedback.SetFollowTarget(feedbackPivot.transform, Vector3.zero);
		}
		return worldSpaceItemFeedback;
	}

	public AbstractItemFeedback PlaceWorldFeedbackOnCharacterCenter(Sprite sprite, float duration, Transform character, bool follow = false)
	{
		CapsuleCollider2D capsuleCollider = character.GetComponent<CapsuleCollider2D>();
		if (capsuleCollider != null)
		{
			// The collider's 2D offset becomes a Vector3 with z 0 and is added straight to the
			// world position, with no rotation or scale applied. For example, a character at (5,
			// 2) with offset (0, 0.8) gets its feedback at (5, 2.8).
			Vector3 centerOffset = capsuleCollider.offset;
			WorldSpaceItemFeedback worldSpaceItemFeedback = PlaceWorldFeedback(sprite, duration, character.position + centerOffset) as WorldSpaceItemFeedback;
			if (follow)
			{
				worldSpaceItemFeedback.SetFollowTarget(character, centerOffset);
			}
			return worldSpaceItemFeedback;
		}
		return null;
	}

	public AbstractItemFeedback PlaceWorldFeedback(Sprite sprite, float duration, Vector3 position, Transform parent = null)
	{
		Transform feedbackTransform = pool.RequestInstance(worldSpacePrefab.transform);
		WorldSpaceItemFeedback newFeedback = feedbackTransform.GetComponent<WorldSpaceItemFeedback>();
		newFeedback.transform.SetParent(parent);
		newFeedback.transform.position = position;
		// A pooled instance can carry state from its last use. Setup clears the removing flag so
		// HideTween works again, and SetHidden sets the scale to zero so ShowTween grows the
		// sprite from nothing.
		newFeedback.Setup();
		newFeedback.SetImage(sprite);
		newFeedback.SetHidden();
		newFeedback.ShowTween();
		// A duration of zero or less means nothing hides it automatically, so the caller keeps it
		// until it calls HideTween, which sends it back to the pool.
		if (duration > 0f)
		{
			DOVirtual.DelayedCall(duration, delegate
			{
				newFeedback.HideTween();
			});
		}
		return newFeedback;
	}
}
