/*
 * Makes the attached Image fully transparent on start, then loops forever, waiting a random 1–10
 * seconds each pass.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuBloodDrop : MonoBehaviour {

	Vector3 initialPosition;
	Image image;

	void Start () {

		image = GetComponent<Image> ();
		image.color = new Color (0, 0, 0, 0);

		StartCoroutine (bloodRoutine ());
	}

	IEnumerator bloodRoutine () {
		while (true) {
			yield return new WaitForSeconds (Random.Range (1f, 10f));
		}
	}
}
