/*
 * Full objective panel. On each wave start, or on enable while a wave is running, it destroys the
 * children of targetTransform and adds one overview entry plus one gap object per slot. Callers
 * switch the collect, skip and new buttons on all entries and decide what the close button does.
 * Skip availability changes from ObjectiveSystem are combined with the caller's skip setting, then
 * each entry is refreshed.
 */
using System;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveOverViewUI : MonoBehaviour {
	private RAGameManager gameManager;
	[SerializeField] ObjectiveSystem objectiveSystem;
	[SerializeField] ObjectiveOverviewInstanceUI prefab;
	[SerializeField] GameObject gapPrefab;
	[SerializeField] Transform targetTransform;
	[SerializeField] Button closeButton;

	bool skipViewEnabled;

	private void Start () {
		// Deactivating here triggers OnDisable, so the subscriptions from the first OnEnable are
		// removed while the panel is hidden.
		gameObject.SetActive (false);
	}

	private void OnEnable () {
		gameManager = RAGameManager.FindInstance();
		if (gameManager == null) { return; }

		gameManager.WaveStarted += OnWaveStarted;

		if (gameManager.WaveInfo != null && gameManager.WaveInfo.IsWaveRunning) {
			OnWaveStarted (gameManager.WaveInfo.WaveNumber);
		}

		objectiveSystem.SkipAvailabilityChanged += OnSkipAvailabilityChanged;
	}

	void OnSkipAvailabilityChanged () {
		// SetSkipEnabled stores this combined value in skipViewEnabled, so once skip becomes
		// unavailable it stays off until a caller enables it again.
		SetSkipEnabled (skipViewEnabled && !objectiveSystem.SkipNotAvailable);
		forallInstances (o => o.Refresh ());
	}

	void OnDisable () {
		if (gameManager != null) { 
			gameManager.WaveStarted -= OnWaveStarted;
		}
		if (objectiveSystem != null) {
			objectiveSystem.SkipAvailabilityChanged -= OnSkipAvailabilityChanged;
		}
	}
	
	void OnWaveStarted (int i) {
		Build ();
	}

	public void Build () {
		// Destroy is deferred, so forallInstances in the same frame still finds the old entries.
		foreach (Transform child in targetTransform) {
			Destroy (child.gameObject);
		}

		var slots = objectiveSystem.CurrentObjectiveSlots;
		if (slots == null) { return; }
		foreach (var slot in slots) {
			setupForSlot (slot);
			// A gap follows every entry, including the last one.
			Instantiate (gapPrefab, targetTransform);
		}
	}

	private void setupForSlot (ObjectiveSlot slot) {
		// Unlike the compact view, slots without an objective still get an entry; it shows its
		// no-more overlay.
		var instance = Instantiate (prefab, targetTransform);
		instance.Setup (slot);
	}

	public void ClearCloseCallback () {
		closeButton.onClick.RemoveAllListeners();
		// The default close action only hides the panel.
		closeButton.onClick.AddListener (() => SetVisiblity (false));
	}

	public void SetCloseCallback (Action action) {
		ClearCloseCallback();
		// The given action replaces the hide; the panel stays visible unless the action hides it.
		closeButton.onClick.AddListener (() => action());
	}

	public void SetRewardCollectionEnabled (bool enabled) {
		forallInstances (i => i.SetCollectEnabling (enabled));

		// Only enabling collection snapshots each slot's completion status.
		if (!enabled) { return; }
		foreach (var slot in objectiveSystem.CurrentObjectiveSlots) {
			slot.SaveCompletionStatus ();
		}
	}

	public void SetSkipEnabled (bool enabled) {
		skipViewEnabled = enabled;
		forallInstances (i => i.SetSkipEnabled (enabled));
	}

	public void SetNewEnabled(bool enabled) {
		forallInstances (i => i.SetNewEnabled (enabled));
	}

	private void forallInstances (Action<ObjectiveOverviewInstanceUI> action) {
		// With the default includeInactive of false, only entries on active objects are reached.
		var uis = GetComponentsInChildren<ObjectiveOverviewInstanceUI> ();
		foreach (var ui in uis) {
			action (ui);
		}
	}

	public void SetVisiblity (bool visible) {
		gameObject.SetActive (visible);
		var animator = GetComponent<Animator> ();
		// Without an Animator, the method returns before the entries are refreshed.
		if (animator == null) { return; }
		animator.SetBool ("visible", visible);
		forallInstances (o => o.Refresh ());
	}

	public void FinishOpening () {
	}
}
