/*
 * Returns to the main menu at most once. When daily mode is active and the prompt is enabled, a
 * popup about lost progress must be confirmed first.
 */
using System;
using UnityEngine;

public class BackToMenuButton : MonoBehaviour {
	[SerializeField] private bool showAd;
	[SerializeField] private bool useDailyModePrompt;

	private bool pressed;

	public event Action WasPressed;

	public void OnPressed() {
		if (pressed) {
			return;
		}
		if (!GameObjectSingleton<DailyModeController>.Instance.Active || !useDailyModePrompt) {
			PressAction();
			return;
		}
		Popup popup = Popup.Instance;
		popup.SetText("pause", "interface/daily_mode_progress_lost", true);
		popup.ShowPrompt(() => PressAction(), 0f);
	}

	private void PressAction() {
		// Unpausing is passed as the load callback and runs when the menu load invokes it.
		MainMenuLoader.LoadMainMenu(() => GameObjectSingleton<PauseManager>.Instance.SetPaused(false));
		GameObjectSingleton<TransitionManager>.Instance.ScreenFinishedHiding();
		WasPressed?.Invoke();
		// The flag is set last and turns every later OnPressed into a no-op.
		pressed = true;
	}
}
