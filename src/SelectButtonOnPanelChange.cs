/*
 * Moves joystick focus when the AbstractExpandablePanel on the same object opens or closes,
 * selecting the first usable button from the open list or the close list. OnOpenStateChanged drops
 * repeated states and ignores events while Disabled, then restarts a coroutine that selects one
 * frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectButtonOnPanelChange : MonoBehaviour {
	[SerializeField]
	private DefaultControllerButton[] buttonsOnOpen;
	[SerializeField]
	private DefaultControllerButton[] buttonsOnClose;

	private InputInformation inputInformation;
	private AbstractExpandablePanel panel;
	private bool currentlyOpen;
	private bool disabled;

	public bool Disabled {
		get { return disabled; }
		// Disabling resets currentlyOpen to false, so after re-enabling, a close event is ignored
		// until an open arrives.
		set {
			disabled = value;
			if (disabled) {
				currentlyOpen = false;
			}
		}
	}

	private void Start() {
		inputInformation = GameObjectSingleton<InputInformation>.Instance;
		panel = GetComponent<AbstractExpandablePanel>();

		// Subscribing is delayed by 0.1 s, so state changes inside that window are not seen.
		DOVirtual.DelayedCall(0.1f, () => {
			panel.OnOpenStateChanged += OnOpenStateChanged;
		});
	}

	private void OnDestroy() {
		if (panel != null) {
			panel.OnOpenStateChanged -= OnOpenStateChanged;
		}
	}

	IEnumerator ChangeRoutine(bool open) {
		// Selection waits one frame; because OnOpenStateChanged stops all coroutines first, a
		// quick open followed by a close selects only from buttonsOnClose.
		yield return null;
		if (inputInformation.LastActiveController == Rewired.ControllerType.Joystick) {
			if (open) {
				foreach (DefaultControllerButton button in buttonsOnOpen) {
					if (button != null && button.IsSelectable()) {
						Selectable selectable = button.GetComponent<Selectable>();
						if (selectable != null) {
							selectable.Select();
							yield break;
						}
					}
				}
			}
			else {
				foreach (DefaultControllerButton button in buttonsOnClose) {
					if (button != null && button.IsSelectable()) {
						Selectable selectable = button.GetComponent<Selectable>();
						if (selectable != null) {
							selectable.Select();
							yield break;
						}
					}
				}
			}
		}
	}

	public void OnOpenStateChanged(bool open) {
		if (Disabled) { return; }
		if (currentlyOpen == open) { return; }
		currentlyOpen = open;
		StopAllCoroutines();
		StartCoroutine(ChangeRoutine(open));
	}
}
