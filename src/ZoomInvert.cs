/*
 * Links a Toggle to the mouse zoom direction of a ProCamera2DPanAndZoom, saving "inverted" or
 * "normal" in the encrypted save. The zoom speed is applied in Awake and again on every toggle
 * change.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using static ZENRIVAN.SaveX.SaveFactory;
using UnityEngine;
using UnityEngine.UI;

public class ZoomInvert : MonoBehaviour
{
    private readonly string zoomSaveString = "invertState";

    private readonly int zoomSpeed = 750;
    private ProCamera2DPanAndZoom cameraZoom;
    private Toggle toggle;

    private void Awake()
    {
        cameraZoom = FindObjectOfType<ProCamera2DPanAndZoom>();
        // The saved direction is applied before the toggle is wired, so it holds even if isOn is
        // never changed.
        updateInvertState();

        setupToogle();
    }

    private void setupToogle()
    {
        toggle = GetComponent<Toggle>();

        // The listener is added before isOn is set, so a loaded "inverted" state is written back
        // and applied; a Toggle fires only on an actual change.
        toggle.onValueChanged.AddListener(checkState);

        if (checkZoomINvertState())
            toggle.isOn = true;
    }

    private void checkState(bool value)
    {
        CryptedSaveFile.SetString(zoomSaveString, value ? "inverted" : "normal");
        // The speed is derived by reading the save back, not from the toggle value.
        updateInvertState();
    }

    private void updateInvertState()
    {
        if (cameraZoom == null)
            return;

        // Inverted gives +750 and anything else, including the empty default, gives -750.
        if (checkZoomINvertState())
            cameraZoom.MouseZoomSpeed = zoomSpeed;
        else
            cameraZoom.MouseZoomSpeed = -zoomSpeed;
    }

    private bool checkZoomINvertState()
    {
        return CryptedSaveFile.GetString(zoomSaveString, "") == "inverted";
    }
}
