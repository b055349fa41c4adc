/*
 * Toggle button that shows or hides the rating window through RateUsManager and rewrites its own
 * label every frame to match the current visibility.
 */
using UnityEngine;
using UnityEngine.UI;

using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
	public class ButtonShowRatingWindows : MonoBehaviour {

		public Text text;

		void Update() {
			SetText ();
		}
		
		public void OnClicked () {
			RateUsManager.ShowRateUs (!RateUsManager.RateUsIsVisible ());
		}

		void SetText() {

			if (RateUsManager.RateUsIsVisible ()) {
				text.text = "Hide Rating Windows";		
			} else {		
				text.text = "Show Rating Windows";
			}

		}
	}
}
