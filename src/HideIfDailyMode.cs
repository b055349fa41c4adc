/*
 * Deactivates its game object once at Start when daily mode is active, and never shows it again
 * afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;
using Controller = Rewired.Controller;
using ControllerType = Rewired.ControllerType;

public class HideIfDailyMode : MonoBehaviour
{
    private InputInformation inputInformation;

    private void Start()
    {
        if (DailyModeController.Instance.Active)
        {
            gameObject.SetActive(false);
        }
    }
}
