/*
 * Blocks the controller trigger on the same object depending on whether a chosen button is held,
 * so one button can gate another.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerTriggerButtonRestriction : MonoBehaviour
{
    [SerializeField]
    private bool mustBePressed;
    [SerializeField]
    private RewiredButtonKey button;

    private AbstractControllerTrigger trigger;
    private InputInformation inputInformation;
    private string buttonString;
    private bool ignoring;

    // Start is called before the first frame update
    void Start()
    {
        // The enum name serves as the action name for InputInformation lookups.
        buttonString = button.ToString();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        trigger = GetComponent<AbstractControllerTrigger>();
    }

    // Update is called once per frame
    void Update()
    {
        var isPressed = inputInformation.GetButton(buttonString);

        var oldValue = ignoring;
        // Ignoring is true whenever the held state differs from mustBePressed. With mustBePressed
        // false, holding the button blocks the trigger; with it true, the trigger stays blocked
        // until the button is held.
        ignoring = (!mustBePressed && isPressed) || (mustBePressed && !isPressed);
        // Acts only on a transition, so this component enters IgnoreInputRequests once while
        // blocking and leaves it once.
        if (ignoring != oldValue)
        {
            if (ignoring)
            {
                trigger.IgnoreInputRequests.Add(this);
            }
            else
            {
                trigger.IgnoreInputRequests.Remove(this);
            }
        }
    }
}
