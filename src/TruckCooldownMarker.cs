/*
 * Particle marker that starts stopped and is played or stopped through Emit and StopEmit; both do
 * nothing before Start caches the system.
 */
using UnityEngine;

public class TruckCooldownMarker : MonoBehaviour
{
	private ParticleSystem myParticleSystem;

	private void Start()
	{
		myParticleSystem = GetComponent<ParticleSystem>();
		ParticleSystem.MainModule main = myParticleSystem.main;
		main.playOnAwake = false;
		StopEmit();
	}

	public void Emit()
	{
		myParticleSystem?.Play();
	}

	public void StopEmit()
	{
		myParticleSystem?.Stop();
	}
}
