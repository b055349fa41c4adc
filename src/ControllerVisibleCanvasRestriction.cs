/*
 * Blocks the controller trigger on the same object while a given CanvasGroup is effectively hidden
 * or disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerVisibleCanvasRestriction : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    private AbstractControllerTrigger trigger;
    private StartButton startButton;
    private bool ignoring;

    // Start is called before the first frame update
    void Start()
    {
        trigger = GetComponent<AbstractControllerTrigger>();
        startButton = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<StartButton>();
    }

    // Update is called once per frame
    void Update()
    {
        var oldValue = ignoring;
        // The canvas counts as hidden when alpha is below 0.95, so a fading canvas stays blocked
        // until nearly opaque. It also counts as hidden when it blocks no raycasts or is not
        // interactable.
        ignoring = canvasGroup.alpha < 0.95f || !canvasGroup.blocksRaycasts || !canvasGroup.interactable;
        // Acts only on a transition, so IgnoreInputRequests gets one add and one matching remove.
        if (ignoring != oldValue) {
            if (ignoring) {
                trigger.IgnoreInputRequests.Add(this);
            }
            else {
                trigger.IgnoreInputRequests.Remove(this);
            }
        }
    }
}
