/*
 * Click handler that opens a fixed web page in the system browser.
 */
using UnityEngine;

namespace TalroDor
{
	public class OpenMoreGames : MonoBehaviour {
	
		public void OnClicked() {
			Application.OpenURL ("https://moregames.example/");
		}
	}
}
