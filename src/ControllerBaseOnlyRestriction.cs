/*
 * Blocks the controller trigger on the same object unless the truck is in the base and the GUI is
 * in the Base state. Every frame it recomputes that condition. It adds itself to or removes itself
 * from the trigger's IgnoreInputRequests only when the result changes, so the entry is added once
 * and removed once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerBaseOnlyRestriction : MonoBehaviour
{
    private AbstractControllerTrigger trigger;
    private StartButton startButton;
    private GUIStateManager guiStateManager;
    private bool ignoring;

    // Start is called before the first frame update
    void Start()
    {
        guiStateManager = GameObjectSingleton<GUIStateManager>.Instance;
        trigger = GetComponent<AbstractControllerTrigger>();
        startButton = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<StartButton>();
    }

    // Update is called once per frame
    void Update()
    {
        // When no StartButton was found, Update returns early and the trigger is never blocked by
        // this component.
        if (startButton == null) {
            return;
        }

        var oldValue = ignoring;
        ignoring = !startButton.TruckIsInBase || guiStateManager.CurrentState != GUIState.Base;

        if (ignoring != oldValue) {
            if (ignoring) {
                trigger.IgnoreInputRequests.Add(this);
            } else {
                trigger.IgnoreInputRequests.Remove(this);
            }
        }
    }
}
