/*
 * Ends the credits by calling Finish on a scene CreditsManager, if one exists.
 */
using UnityEngine;

public class CreditsSkipButton : MonoBehaviour
{
	public void Skip()
	{
		CreditsManager creditsManager = Object.FindObjectOfType<CreditsManager>();
		if (creditsManager != null)
		{
			creditsManager.Finish();
		}
	}
}
