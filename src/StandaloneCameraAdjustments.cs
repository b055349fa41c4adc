/*
 * Adjusts the camera once at start when one is assigned. It removes follow smoothing, scales every
 * numeric boundary by 1.5 and halves the drag-pan speed.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class StandaloneCameraAdjustments : MonoBehaviour
{
    [SerializeField] ProCamera2D proCam;

    void Start()
    {
        if (proCam == null) return;

        proCam.HorizontalFollowSmoothness = proCam.VerticalFollowSmoothness = 0;

        var boundries = proCam.GetComponent<ProCamera2DNumericBoundaries>();

        // Each boundary value is multiplied, not widened by a margin: a left boundary of -10
        // becomes -15 and a top of 8 becomes 12.
        boundries.BottomBoundary = boundries.BottomBoundary * 1.5f;
        boundries.TopBoundary = boundries.TopBoundary * 1.5f;
        boundries.LeftBoundary = boundries.LeftBoundary * 1.5f;
        boundries.RightBoundary = boundries.RightBoundary * 1.5f;

        proCam.GetComponent<ProCamera2DPanAndZoom>().DragPanSpeedMultiplier /= 2;
    }
}
