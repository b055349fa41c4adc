/*
 * Singleton that caps how many copies of each VariableSound play at once. It counts starts per
 * sound and lowers the count when a delay equal to the clip length has passed.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AmbientSoundManager : GameObjectSingleton<AmbientSoundManager> {
	const int maxInstances = 5;

	private Dictionary<VariableSound, int> dict = new Dictionary<VariableSound, int>();
	private SoundSpawner soundSpawner;

	private void Awake() {
		soundSpawner = GameObjectSingleton<SoundSpawner>.Instance;
	}

	public AudioSource TryToPlaySound(VariableSound sound, Vector3 pos) {
		int amountOfPlayingInstances = 0;
		if (dict.ContainsKey(sound)) {
			amountOfPlayingInstances = dict[sound];
			// At five playing instances the request is refused and null is returned, so callers
			// must handle null.
			if (amountOfPlayingInstances >= maxInstances) {
				//do nothing anymore
				return null;
			}
		}
		else {
			dict.Add(sound, amountOfPlayingInstances);
		}

		dict[sound] = amountOfPlayingInstances + 1;
		AudioSource source = soundSpawner.PlaySound(sound, pos);

		// The count drops after the clip's full length, even if the source was stopped earlier.
		DOVirtual.DelayedCall(source.clip.length, () => FinishSound(sound) ); //kind of dirty. should do it in the source, but no quick fix
		return source;
	}

	public void FinishSound(VariableSound sound) {
		// The clamp keeps the count from going below zero.
		dict[sound] = Mathf.Clamp(dict[sound] - 1, 0, int.MaxValue);
	}
}
