/*
 * Picks a default button for gamepad users when nothing is selected in the event system. It tracks
 * the active controller from the shared input information and rechecks whenever that controller
 * changes. Selection is skipped while any object sits in the disablers set.
 */
using Rewired;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DefaultControllerButtonSelector : GameObjectSingleton<DefaultControllerButtonSelector>
{
    InputInformation inputInformation;
    Controller currentController;

    /// <summary>
    /// Any object added here suspends default selection until it is removed. Because this is a set,
    /// registering the same object twice still counts once.
    /// </summary>
    HashSet<Object> disablers = new HashSet<Object>();
    public HashSet<Object> Disablers { get => disablers; set => disablers = value; }

    public bool Disabled => disablers.Count > 0;

    private void Start()
    {
        inputInformation = GameObjectSingleton<InputInformation>.Instance;

        inputInformation.OnNewActiveController += OnNewActiveController;
        OnNewActiveController(inputInformation.ActiveController);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();


        if (inputInformation != null)
        {
            inputInformation.OnNewActiveController -= OnNewActiveController;
        }
    }

    private void OnNewActiveController(Controller controller)
    {
        currentController = controller;
        CheckForDefaultSelection();
    }

    public void CheckForDefaultSelection()
    {
        // Non-joystick controllers fail this cast, so selection only happens for gamepads.
        if (currentController == null || (currentController as Joystick) == null)
        {
            return;
        }

        if (Disabled)
        {
            return;
        }

        // An existing selection is never overridden.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            return;
        }

        // The highest priority among the selectable candidates in the scene wins. On equal
        // priorities the stable sort keeps the order FindObjectsOfType returned.
        var defaultButton = FindObjectsOfType<DefaultControllerButton>().Where(t => t.IsSelectable()).ToArray().OrderByDescending(t => t.Priority).FirstOrDefault();

        if (defaultButton != null)
        {
            Button button = defaultButton.GetComponent<Button>();

            if (button != null)
            {
                button.Select();

                Debug.Log($"selected {defaultButton.transform.parent.name}/{defaultButton.name}");
            }
        }
    }
}
