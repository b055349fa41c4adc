/*
 * Controller trigger that presses a UI Button on the same object by invoking its onClick handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerTriggeredButton : AbstractControllerTrigger
{
    private Button button;
    private bool ignoring;

    protected override bool IgnoreInput
    {
        get
        {
            // Input is also ignored while the button is not interactable, so a disabled button
            // cannot be clicked through the controller.
            return IgnoreInputRequests.Count > 0 || !button.interactable;
        }
    }

    protected override void Start()
    {
        base.Start();
        button = GetComponent<Button>();
    }

    public override void InvokeAction()
    {
        if (button != null)
        {
            button.onClick.Invoke();
        }
    }
}
