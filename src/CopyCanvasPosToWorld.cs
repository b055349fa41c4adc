/*
 * Each late update, places this object between its starting position and the world point under a
 * canvas rect. The lerp percentage sets the weight: 0 stays put and 1 follows fully.
 */
using UnityEngine;

public class CopyCanvasPosToWorld : MonoBehaviour
{
	[SerializeField]
	private RectTransform referenceCanvasTransform;

	[SerializeField]
	private float lerpPercentage;

	private Transform _transform;

	private Camera cam;

	private Vector3 startingPosition;

	public float LerpPercentage
	{
		get
		{
			return lerpPercentage;
		}
		set
		{
			lerpPercentage = value;
		}
	}

	private void Start()
	{
		cam = Camera.main;
		_transform = base.transform;
		startingPosition = _transform.position;
	}

	private void LateUpdate()
	{
		Vector3 canvasWorldPosition = cam.ScreenToWorldPoint(referenceCanvasTransform.position);
		// Zeroes depth so that at full weight the object lies on the z = 0 plane.
		canvasWorldPosition.z = 0f;
		_transform.position = Vector3.Lerp(startingPosition, canvasWorldPosition, lerpPercentage);
	}
}
