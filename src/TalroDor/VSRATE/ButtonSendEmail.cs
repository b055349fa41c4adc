/*
 * Click handler that forwards to RateUsManager.SendEmail for the e-mail button.
 */
using UnityEngine;
using UnityEngine.UI;

using TalroDor.VSRATE;

namespace TalroDor.VSRATE
{
	public class ButtonSendEmail : MonoBehaviour {

		public void OnClikedSendEmail() {	
			RateUsManager.SendEmail();
		}
	}
}
