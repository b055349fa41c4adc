/*
 * Moves the camera each frame with unscaled delta time, so it keeps following when the time scale
 * is zero.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class UnscaledCameraTick : MonoBehaviour
{
    [SerializeField] private ProCamera2D proCam2D;

    private void LateUpdate()
    {
        proCam2D.Move(Time.unscaledDeltaTime);
    }
}
