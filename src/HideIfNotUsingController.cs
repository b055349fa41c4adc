/*
 * Shows or hides its game object according to the last active input device. By default it is
 * visible only with a joystick; with reverse set, it is visible only without one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;
using Controller = Rewired.Controller;
using ControllerType = Rewired.ControllerType;

public class HideIfNotUsingController : MonoBehaviour
{
    [SerializeField] private bool reverse = false;
    
    private InputInformation inputInformation;

    private void Start()
    {
        inputInformation = InputInformation.Instance;
        // The handler stays registered while the object is inactive, which lets a hidden object
        // switch itself back on; OnDestroy removes it.
        inputInformation.OnNewActiveController += OnNewActiveController;
        ControllerTypeUpdated(inputInformation.LastActiveController);
    }

    private void OnDestroy()
    {
        if (inputInformation != null)
        {
            inputInformation.OnNewActiveController -= OnNewActiveController;
        }
    }

    private void OnNewActiveController(Controller controller)
    {
        ControllerTypeUpdated(controller.type);
    }

    private void ControllerTypeUpdated(ControllerType controllerType)
    {
        gameObject.SetActive((!reverse && controllerType == ControllerType.Joystick) || 
            (reverse && controllerType != ControllerType.Joystick));
    }
}
