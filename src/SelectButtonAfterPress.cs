/*
 * Hooks the Button's click so that joystick focus moves to a follow-up button; when mouse or
 * keyboard was the last input, nothing changes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Selects the next button after pressing this button. 
/// Maybe useful for "decline" buttons.
/// </summary>
public class SelectButtonAfterPress : MonoBehaviour {
	[SerializeField]
	private DefaultControllerButton[] nextButtons;

	private InputInformation inputInformation;

	private void Start() {
		inputInformation = GameObjectSingleton<InputInformation>.Instance;
		Button button = GetComponent<Button>();
		if (button != null) {
			button.onClick.AddListener(SelectNextButton);
		}
	}

	public void SelectNextButton() {
		if (inputInformation.LastActiveController == Rewired.ControllerType.Joystick) {
			// The order of nextButtons is the priority: the first entry that IsSelectable gets
			// selected and the loop stops there.
			foreach (DefaultControllerButton nextButton in nextButtons) {
				if (nextButton.IsSelectable()) {
					nextButton.GetComponent<Button>().Select();
					return;
				}
			}
		}
	}
}
