/*
 * Each frame, scales the main camera's orthographic size, starting from its Start value, by how
 * much taller the screen is than the reference ratio.
 */
using UnityEngine;

//Should scale 1 on a 16:9, should scale 1.15 on 4:3
public class AdjustCamZoomFromAspectRatio : MonoBehaviour {
	[SerializeField] private float referenceRatio = (1f/16f)*9f; //this is the reference for 16:9

	private Camera cam;
	private float currentRatio;
	private float baseZoom;

	void Start () {
		cam = Camera.main;
		baseZoom = cam.orthographicSize;
	}

	void Update () {
		currentRatio = (float)Screen.height / (float)Screen.width;
		// The factor is 1 + (h/w − reference), floored at 1. At 4:3 this is 1 + (0.75 − 0.5625) =
		// 1.1875. Wider screens never zoom in.
		cam.orthographicSize = (baseZoom * Mathf.Clamp(1 + (currentRatio - referenceRatio), 1f, float.PositiveInfinity));
	}
}
