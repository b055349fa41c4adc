/*
 * Base for components that call InvokeAction when a Rewired button is pressed, or released if
 * onRelease is set. Each frame Update checks input unless any object is registered in
 * IgnoreInputRequests or this object is inactive in the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractControllerTrigger : MonoBehaviour
{
    [SerializeField]
    private RewiredButtonKey buttonKey;
    [SerializeField]
    private bool onRelease;
    protected string buttonKeyString;
    protected InputInformation inputInformation;
    /// <summary>
    /// Any object can add itself here to pause input. Input resumes only after every requester has
    /// removed itself.
    /// </summary>
    public HashSet<Object> IgnoreInputRequests { get; set; } = new HashSet<Object>();

    public abstract void InvokeAction();

    protected virtual bool IgnoreInput => IgnoreInputRequests.Count > 0;

    /// <summary>
    /// Subclasses that override Start must call the base version, or inputInformation stays unset.
    /// </summary>
    protected virtual void Start()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        // The enum name is used as the key string passed to InputInformation.
        buttonKeyString = buttonKey.ToString();
    }

    private void Update()
    {
        if (IgnoreInput) { return; }
        if (!gameObject.activeInHierarchy) { return; }
        CheckInput();
    }

    protected virtual void CheckInput()
    {
        if (!onRelease)
        {
            if (inputInformation.GetButtonDown(buttonKeyString))
            {
                InvokeAction();
            }
        }
        else
        {
            if (inputInformation.GetButtonUp(buttonKeyString))
            {
                InvokeAction();
            }
        }
    }
}
