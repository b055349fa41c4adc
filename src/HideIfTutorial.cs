/*
 * Deactivates its game object once at Start when the tutorial is active, and never reactivates it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;
using Controller = Rewired.Controller;
using ControllerType = Rewired.ControllerType;

public class HideIfTutorial : MonoBehaviour
{
    private void Start()
    {
        if (TutorialManager.Instance.Active)
        {
            gameObject.SetActive(false);
        }
    }
}
