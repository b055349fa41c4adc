/*
 * Shows the parts cost of the parent EventBasedActivatable and an animated "visible" popup. The
 * cost refreshes at every wave start. A ready signal shows the popup for three seconds. A cooldown
 * start, or the popup timing out, hides the popup and clears ReadyToActivate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ActivatableCostDisplay : MonoBehaviour {
	private EventBasedActivatable activatable;
	private Animator animator;
	private RAGameManager gameManager;
	[SerializeField] private GameObject partsIcon;
	[SerializeField] private Text partsText;

	private readonly int popupAnimId = Animator.StringToHash("visible");

	private void Start() {
		animator = GetComponent<Animator>();
		gameManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<RAGameManager>();
		gameManager.WaveStarted += UpdateCost;
		activatable = GetComponentInParent<EventBasedActivatable>();
		activatable.OnReadyToActivate += ShowPopup;
		activatable.OnCoolDownStarted += LockActivatable;
		// Starts locked, with the popup hidden and the cost text current. The float and int
		// arguments of these handlers are ignored.
		LockActivatable(0);
		UpdateCost(0);
	}

	private void OnDestroy() {
		if(gameManager != null) {
			gameManager.WaveStarted -= UpdateCost;
		}
		if(activatable == null) {
			return;
		}
		activatable.OnReadyToActivate -= ShowPopup;
		activatable.OnCoolDownStarted -= LockActivatable;
	}

	public void UpdateCost(int i) {
		partsText.text = NumberToString.Format(activatable.Cost.Parts);
		// A zero parts cost hides both the text and the icon rather than showing 0.
		partsText.gameObject.SetActive(activatable.Cost.Parts != 0);
		partsIcon.SetActive(activatable.Cost.Parts != 0);
	}

	public void ShowPopup() {
		StopAllCoroutines();
		StartCoroutine(PopupRoutine());
	}

	public void LockActivatable(float f) {
		// Stopping coroutines first keeps a pending popup timeout from firing after the lock.
		StopAllCoroutines();
		animator.SetBool(popupAnimId, false);
		activatable.ReadyToActivate = false;
	}

	private IEnumerator PopupRoutine() {
		animator.SetBool(popupAnimId, true);
		yield return new WaitForSeconds(3f);
		animator.SetBool(popupAnimId, false);
		// The timeout ends by clearing ReadyToActivate, exactly as a cooldown start does.
		LockActivatable(0);
	}
}
