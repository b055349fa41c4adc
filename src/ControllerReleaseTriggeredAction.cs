/*
 * Fires the trigger's action when the button is released rather than when it is pressed.
 */
using UnityEngine;

public class ControllerReleaseTriggeredAction : ControllerTriggeredAction
{
	protected override void CheckInput()
	{
		if (inputInformation.GetButtonUp(buttonKeyString))
		{
			InvokeAction();
		}
	}
}
