using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Small class with counter and events to update time dependent cancelable tasks.
/// With default value set to 10, start the timeout and "loop" over 10 seconds until attempt time gets to 0
/// </summary>
[Serializable]
public class TimeoutTimer {
	[SerializeField]
	private int maxTime = 10;
	private int attemptTime;
	Tween currentRequest;

	public int AttemptTime {
		get { return attemptTime; }
		private set {
			attemptTime = value;
			OnTimerUpdated?.Invoke(attemptTime);
		}
	}

	public event Action<int> OnTimerUpdated;

	public void StartTimeoutRoutine() {
		CancelTimeoutRoutine();
		AttemptTime = maxTime;
		Tick();
	}

	public void CancelTimeoutRoutine() {
		currentRequest?.Kill();
	}

	private void Tick() {
		currentRequest = DOVirtual.DelayedCall(1, () => {
			AttemptTime--;
			if (AttemptTime > 0)
				Tick();
		});
	}
}
