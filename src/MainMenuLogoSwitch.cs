/*
 * Makes the logo flicker forever. It waits a random initial time, switches to the twitch sprite
 * with its optional sound, waits a random twitch time, then switches back to the initial sprite
 * with its sound. Random.Range includes both float bounds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuLogoSwitch : MonoBehaviour {

	[Header ("Initial")]
	[SerializeField] Sprite initial;
	[SerializeField] VariableSound soundOnInitial;
	[SerializeField] float minInitialTime = 0.25f;
	[SerializeField] float maxInitialTime = 10f;

	[Header ("Twitch")]
	[SerializeField] Sprite twitch;
	[SerializeField] VariableSound soundOnTwitch;
	[SerializeField] float minTwitchTime = 0.05f;
	[SerializeField] float maxTwitchTime = 0.5f;

	[Header ("Image Field")]
	[SerializeField] Image image;

	private void Start () {
		StartCoroutine (twitchRoutine ());
	}

	IEnumerator twitchRoutine () {
		SoundSpawner soundSpawner = GameObjectSingleton<SoundSpawner>.Instance;
		while (true) {
			yield return new WaitForSeconds (Random.Range (minInitialTime, maxInitialTime));
			image.sprite = twitch;
			if (soundOnTwitch != null) {
				soundSpawner.PlaySound (soundOnTwitch);
			}
			yield return new WaitForSeconds (Random.Range (minTwitchTime, maxTwitchTime));
			image.sprite = initial;
			if (soundOnInitial != null) {
				soundSpawner.PlaySound (soundOnInitial);
			}
		}
	}
}
