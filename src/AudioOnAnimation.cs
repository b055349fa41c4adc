/*
 * PlaySound plays a fixed clip as a one-shot on the AudioSource. Awake replaces that source with
 * this object's own AudioSource.
 */
using UnityEngine;

public sealed class AudioOnAnimation : MonoBehaviour {
	[SerializeField] private AudioClip SoundToPlay;
	[SerializeField] private AudioSource source; 

	void Awake () {
		source = GetComponent<AudioSource>();
	}
	
	public void PlaySound() {
		source.PlayOneShot(SoundToPlay);
	}
}
