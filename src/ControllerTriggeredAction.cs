/*
 * Controller trigger whose action is a UnityEvent set in the inspector, invoked whenever the
 * trigger fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class ControllerTriggeredAction : AbstractControllerTrigger
{
    [SerializeField]
    private UnityEvent action;

    public override void InvokeAction()
    {
        if (action != null)
        {
            action.Invoke();
        }
    }
}
