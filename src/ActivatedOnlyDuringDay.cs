/*
 * Switches its own GameObject on and off from RAGameManager events. It turns on when a wave starts
 * and off when the wave is won or the game finishes.
 */
using UnityEngine;

/// <summary>
/// Class to make GameObjects active only during wave progress
/// </summary>
public class ActivatedOnlyDuringDay : MonoBehaviour {
	[SerializeField] private bool startDeactivated = true;

	private RAGameManager gameManager;

	private void Start() {
		gameManager = RAGameManager.FindInstance();
		gameManager.WaveStarted += WaveStarted;
		gameManager.WaveWon += WaveWon;
		gameManager.GameFinished += GameFinished;

		// Deactivation comes after subscribing, and removal happens only in OnDestroy. The
		// handlers therefore keep firing while the object is inactive, which is what lets
		// WaveStarted turn it back on.
		if (startDeactivated) {
			SetActive(false);
		}
}

	private void OnDestroy() {
		if (gameManager != null) {
			gameManager.WaveStarted -= WaveStarted;
			gameManager.WaveWon -= WaveWon;
			gameManager.GameFinished -= GameFinished;
		}
	}

	private void WaveStarted(int wave) {
		SetActive(true);
	}

	private void WaveWon(int wave) {
		SetActive(false);
	}

	private void GameFinished(bool win) {
		SetActive(false);
	}

	private void SetActive(bool active) {
		gameObject.SetActive(active);
	}
}
