/*
 * Per-scene singleton that times the recall of survivors to the truck. A wave start begins the
 * cooldown clock, and a button press starts a timed engine start. When that delay ends, the truck
 * recalls survivors and the completion events fire. A won wave re-arms the button, and displays
 * read the remaining times from the properties.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BackToTruckManager : GameObjectSingleton<BackToTruckManager> {
	private bool deactivated = true;
	private bool engineStarting;
	private float waveStartTime;
	private float engineStartTime;
	private bool isRecalling;
	private float initialCooldown = 60f;
	private float engineStartDuration = 3f;

	private RAGameManager gameManager;
	private SurvivorTruck truck;

	protected override bool dontDestroyOnLoad {
		get { return false; }
	}

	public event Action OnButtonPressed;
	public event Action OnEngineStartedStarting;
	public event Action OnEngineFinishedStarting;
	public event Action OnCompleted;
	public event Action OnCountdownStarted;
	public event Action OnAvalibilityChanged;

	public float CooldownRemaining {
		get {
			// Before the first wave and after a win, this reports the full cooldown. During a wave
			// it counts down and goes negative once the cooldown has passed. For example, 70 s
			// after the wave start with a 60 s cooldown it returns −10.
			if (!deactivated) {
				return waveStartTime + InitialCooldown - Time.time;
			}
			return InitialCooldown;
		}
	}

	public float EngineStartingTimeRemaining {
		get {
			// This counts down from EngineStartDuration once TriggerReturn runs. For example, 1 s
			// in with the default 3 s it returns 2.
			if (engineStarting) {
				return engineStartTime + EngineStartDuration - Time.time;
			}
			return EngineStartDuration;
		}
	}

	public float InitialCooldown {
		get { return initialCooldown; }
		set { initialCooldown = value; }
	}

	public float EngineStartDuration {
		get { return engineStartDuration; }
		set { engineStartDuration = value; }
	}

	private void Start() {
		truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
		gameManager = RAGameManager.FindInstance();
		gameManager.WaveStarted += OnWaveStarted;
		gameManager.WaveWon += WaveWon;
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		if (gameManager != null) {
			gameManager.WaveStarted -= OnWaveStarted;
			gameManager.WaveWon -= WaveWon;
		}
	}

	private void OnWaveStarted(int wave) {
		deactivated = false;
		waveStartTime = Time.time;
	}

	private void WaveWon(int wave) {
		deactivated = true;
		isRecalling = false;
	}

	public void ButtonWasPressed() {
		// isRecalling blocks repeat presses until WaveWon clears it. Calling TriggerReturn
		// directly bypasses this guard.
		if (isRecalling) {
			return;
		}
		OnButtonPressed?.Invoke();
		TriggerReturn();
		isRecalling = true;
	}

	public void TriggerReturn() {
		engineStartTime = Time.time;
		engineStarting = true;
		OnEngineStartedStarting?.Invoke();
		// The final false makes the delay run on scaled time, so pausing the game also pauses the
		// engine start.
		DOVirtual.DelayedCall(EngineStartDuration, Finish, false);
	}

	private void Finish() {
		// Survivors are recalled before either event fires, and the two events fire in this order.
		truck?.RecallSurvivors(false);
		OnEngineFinishedStarting?.Invoke();
		OnCompleted?.Invoke();
	}

	public void TryStartEngine() {
		// Does nothing if the truck has no StartingSound child.
		truck.GetComponentInChildren<StartingSound>()?.StartEngine();
	}

	public void StopCooldown() {
		truck.StopCooldown();
	}
}
