/*
 * Click handler that forwards to RateUsManager.OpenRateUsURL for the rate button.
 */
using UnityEngine;
using UnityEngine.UI;

using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
	public class ButtonRateUs : MonoBehaviour {

		public void OnClikedRateUs() {	
			RateUsManager.OpenRateUsURL();
		}	
	}
}
