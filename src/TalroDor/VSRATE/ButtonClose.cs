/*
 * Click handler that forwards to RateUsManager.HideRateUsWindows to close the rating popup.
 */
using UnityEngine;
using UnityEngine.UI;

using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
	public class ButtonClose : MonoBehaviour {

		public void OnClickedClose() {		
			RateUsManager.HideRateUsWindows();
		}
	}
}
