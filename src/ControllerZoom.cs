/*
 * Copies the inspector zoom factor into the ProCamera2D pan-and-zoom component on the same object
 * each time it is enabled.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class ControllerZoom : MonoBehaviour
{
	[SerializeField]
	private float zoomFactor = 1;

	private ProCamera2DPanAndZoom cam;

	private void OnEnable()
	{
		cam = GetComponent<ProCamera2DPanAndZoom>();
		cam.ControllerZoomFactor = zoomFactor;
	}
}
