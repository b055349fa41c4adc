/*
 * Star-rating row. Awake makes every star fully transparent. OnClicked(num) lights stars 0 through
 * num, clears the rest, then raises the static onNewratingEvent with num. Each star object needs
 * an Image component.
 */
using UnityEngine;
using UnityEngine.UI;

using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
	public class StarsManager : MonoBehaviour {

		public GameObject[] stars;

	    // define a EventHandler delegate type
	    public delegate void OnNewratingEventHandler(int index);

		// define a static event handler property, associated with our delegate
		public static event OnNewratingEventHandler onNewratingEvent;

		void Awake () {

			for (int i = 0; i < stars.Length; i++) {
			
				SetColorAlpha (stars [i], 0.0f);
			}		
		}

		public void OnClicked (int num) {	

			// Example with five stars: OnClicked(2) shows stars 0–2 and hides stars 3–4. num must
			// stay below stars.Length.
			for (int i = 0; i <= num; i++) {		
				SetColorAlpha (stars [i], 1.0f);
			}

			for (int j = num+1; j < stars.Length; j++) {		
				SetColorAlpha (stars [j], 0f);
			}

			if (onNewratingEvent != null) {
				onNewratingEvent(num);
			}
		}

		void SetColorAlpha(GameObject obj, float alpha) {
			Color color = obj.GetComponent<Image> ().color;
			color.a = alpha;
			obj.GetComponent<Image> ().color = color;
		}
	}
}
