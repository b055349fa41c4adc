/*
 * Plays an ambient sound repeatedly at random intervals while the object is enabled, asking
 * AmbientSoundManager for permission each time. A single tween holds either the wait before the
 * next sound or the wait for the current clip to end. Taking damage stops the sound and restarts
 * the wait.
 */
using DG.Tweening;
using UnityEngine;

public sealed class AmbientSoundPlayer : MonoBehaviour {
	[SerializeField] private VariableSound ambientSound;
	[SerializeField] private float maxDelayBetweenSounds;
	[SerializeField] private float minDelayBetweenSounds;

	private AudioSource playingSource;

	private IDamagable damagable;
	private AmbientSoundManager soundManager;
	private Transform myTransform;
	private Tween tween;

	void Start () {
		myTransform = transform;
		soundManager = AmbientSoundManager.Instance;
		damagable = GetComponent<IDamagable>();
		if(damagable != null) {
			damagable.ReceivedDamage += TakeDamage;
		}
	}

	private void OnDestroy() {
		tween?.Kill();
		if (damagable != null) {
			damagable.ReceivedDamage -= TakeDamage;
		}
	}

	private void OnEnable() {
		WaitForASound();
	}

	private void OnDisable() {
		tween?.Kill();
	}


	/// <summary>
	/// Soundstop on damage
	/// </summary>
	public void TakeDamage(IDamagable damagable, Damage amount) {
		Interrupt();
	}

	private void WaitForASound() {
		float t = Random.Range(minDelayBetweenSounds, maxDelayBetweenSounds);
		// Killing first keeps only one pending call, so a repeated enable or an interrupt cannot
		// stack timers.
		tween?.Kill();
		tween = DOVirtual.DelayedCall(t, MakeASound);
	}

	private void MakeASound() {
		// The delayed call can outlive this component, and Unity's null comparison detects a
		// destroyed object.
		if (this == null) {
			return;
		}
		playingSource = soundManager.TryToPlaySound(ambientSound, myTransform.position);
		// When the manager refuses, the player retries after a fresh random delay rather than at
		// once.
		if (playingSource == null) {
			//Could not play the source, there might be too many instances. Wait again, shortly
			WaitForASound();
			return;
		}
		float t = playingSource.clip.length;
		tween?.Kill();
		// The next random wait begins only after the clip's length, so gaps are measured from the
		// end of each sound.
		tween = DOVirtual.DelayedCall(t, WaitForASound);
	}

	public void Interrupt() {
		if (playingSource != null) {
			playingSource.Stop();
		}
		tween?.Kill();
		// An inactive object skips rescheduling, and OnEnable starts the cycle again.
		if (gameObject.activeInHierarchy) {
			WaitForASound();
		}
	}
}
