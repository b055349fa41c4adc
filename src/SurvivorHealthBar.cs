/*
 * Resizes a survivor's UI health bar between a small and a large height with a DOTween size tween,
 * showing the text object only when it is large. The mode comes from the global
 * HealthBarDisplaySetting, or from an inspector value when forced. health_detailed keeps the bar
 * expanded and other modes keep it small. health_expandable also expands it while the mouse hovers
 * the owning character's collider and collapses it hoverStayTime seconds after the last hover.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using Sirenix.OdinInspector;

public class SurvivorHealthBar : MonoBehaviour
{
	[SerializeField] private bool forceState = false;
	[ShowIf("forceState", true), SerializeField] private SurvivorHealthBarMode forcedState = SurvivorHealthBarMode.health_detailed;

	[SerializeField] private float smallHeight = 4f;
	[SerializeField] private float largeHeight = 10f;
	[SerializeField] private Ease tweenEase;
	[SerializeField] private float tweenDuration;
	[SerializeField] private float hoverStayTime = 3f;
	[SerializeField] private GameObject textObject;
	[SerializeField] private LayerMask playerLayerMask;

	private Transform characterTransform;
	private RectTransform myTran;
	private Camera cam;
	private float stayTimeRemaining;
	
	private SurvivorHealthBarMode mode;
	void OnEnable()
	{
		cam = Camera.main;
		myTran = GetComponent<RectTransform>();
		CharacterBehaviour parent = GetComponentInParent<CharacterBehaviour>();
		if (parent != null)
		{
			characterTransform = parent.transform;
		}
		if (forceState) {
			// A forced mode skips the subscription, so global mode changes never reach this bar.
			OnModeUpdated(forcedState);
			return;	
		}
		HealthBarDisplaySetting.OnModeUpdated -= OnModeUpdated;
		HealthBarDisplaySetting.OnModeUpdated += OnModeUpdated;
		OnModeUpdated(HealthBarDisplaySetting.currentMode);
	}

	void OnDestroy()
	{
		HealthBarDisplaySetting.OnModeUpdated -= OnModeUpdated;
	}

	private void OnModeUpdated(SurvivorHealthBarMode _mode)
	{
		this.mode = _mode;
		CheckBar(false);
	}

	private void Update()
	{
		if (mode != SurvivorHealthBarMode.health_expandable)
		{
			return;
		}
		if (characterTransform == null)
		{
			return;
		}
		// A zero-distance raycast from the mouse's world point acts as a point test against
		// colliders on playerLayerMask.
		RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 0, playerLayerMask);
		if (hit && hit.transform == characterTransform)
		{
			// Expand.
			if (stayTimeRemaining <= 0)
			{
				SetBarExpand(true);
			}
			stayTimeRemaining = hoverStayTime;
		}

		// With hoverStayTime 3, the timer counts down from the last hovered frame and the bar
		// collapses about 3 seconds later.
		if (stayTimeRemaining > 0)
		{
			stayTimeRemaining -= Time.deltaTime;
			if (stayTimeRemaining <= 0)
			{
				SetBarExpand(false);
			}
		}
	}

	public void CheckBar(bool instant = false)
	{
		// health_expandable counts as not detailed here, so in that mode the bar starts collapsed.
		bool detailed = mode == SurvivorHealthBarMode.health_detailed;
		SetBarExpand(detailed, instant);
	}

	public void SetBarExpand(bool expanded, bool instant = false)
	{
		if (textObject != null)
		{
			textObject.SetActive(expanded);
		}

		float height = expanded ?
			largeHeight : smallHeight;
		// Only the height is tweened; the width is kept from the current sizeDelta, and instant
		// uses a zero duration.
		myTran.DOSizeDelta(
			new Vector2(myTran.sizeDelta.x, height),
			instant ? 0 : tweenDuration
		).SetEase(tweenEase);
	}
}
