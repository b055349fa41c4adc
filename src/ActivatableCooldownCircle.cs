/*
 * Shows a radial Image that drains from full to empty over each cooldown announced by the parent
 * EventBasedActivatable. The image is hidden at all other times.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ActivatableCooldownCircle : MonoBehaviour {
	private EventBasedActivatable activatable;

	private Image image;

	private void Start() {
		image = GetComponent<Image>();
		image.enabled = false;
		activatable = GetComponentInParent<EventBasedActivatable>();
		if(activatable != null) {
			activatable.OnCoolDownStarted += StartCooldown;
		}
	}

	private void OnDestroy() {
		if(activatable != null) {
			activatable.OnCoolDownStarted -= StartCooldown;
		}
	}

	private void StartCooldown(float time) {
		// A new cooldown restarts the drain instead of running two loops on the same image.
		StopAllCoroutines();
		StartCoroutine(CooldownRoutine(time));
	}

	private IEnumerator CooldownRoutine(float maxTime) {
		image.enabled = true;
		float timepassed = 0;
		float normalisedTime = 0;
		// With maxTime 0 or less the loop is skipped, and the image is shown and hidden in the
		// same frame.
		while (timepassed < maxTime) {
			// Fill is 1 − elapsed/max. With maxTime 4 and 1 s passed, fillAmount is 0.75.
			normalisedTime = -Mathf.Clamp01(timepassed / maxTime) + 1;
			image.fillAmount = normalisedTime;
			timepassed += Time.deltaTime;
			yield return null;
		}
		image.enabled = false;
	}
}
