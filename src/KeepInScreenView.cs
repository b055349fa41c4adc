/*
 * In every LateUpdate, snaps this UI element to target and then shifts it back inside the screen,
 * leaving a margin. The margin is padding scaled by the ratio of screen size to the canvas
 * reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeepInScreenView : MonoBehaviour
{
	[SerializeField]
	private RectTransform target;

	[SerializeField]
	private float padding;

	[SerializeField]
	private bool useXClamp;

	[SerializeField]
	private bool useYClamp;

	private RectTransform myRect;

	private CanvasScaler canvas;

	private void Start()
	{
		myRect = GetComponent<RectTransform>();
		canvas = GetComponentInParent<CanvasScaler>();
	}

	private void LateUpdate()
	{
		base.transform.position = target.position;
		// For example, a screen 1920 wide with a reference width of 960 gives a scale of 2, so a
		// padding of 10 becomes 20 pixels.
		float widthScale = Screen.width / canvas.referenceResolution.x;
		float xPadding = padding * widthScale;
		float heightScale = Screen.height / canvas.referenceResolution.y;
		float yPadding = padding * heightScale;
		Bounds worldBounds = myRect.GetWorldBounds();
		if (useYClamp)
		{
			// Comparing the bounds with Screen.height treats them as pixel coordinates. For
			// example, max.y of 1075 with yPadding 10 on a 1080 screen gives an overflow of 5, and
			// the element moves down by 5.
			float topOverflow = worldBounds.max.y + yPadding - Screen.height;
			float bottomOverflow = 0f - worldBounds.min.y + yPadding;
			// When the element overflows both edges it can't fit, so it is left where it is on
			// that axis. The x axis below follows the same rule by returning early.
			if (topOverflow > 0f && bottomOverflow > 0f)
			{
				topOverflow = 0f;
				bottomOverflow = 0f;
			}
			if (topOverflow > 0f)
			{
				base.transform.position += Vector3.down * topOverflow;
			}
			if (bottomOverflow > 0f)
			{
				base.transform.position += Vector3.up * bottomOverflow;
			}
		}
		if (!useXClamp)
		{
			return;
		}
		float rightOverflow = worldBounds.max.x + xPadding - Screen.width;
		float leftOverflow = 0f - worldBounds.min.x + xPadding;
		if (rightOverflow > 0f && leftOverflow > 0f)
		{
			return;
		}
		if (rightOverflow > 0f)
		{
			base.transform.position += Vector3.left * rightOverflow;
		}
		if (leftOverflow > 0f)
		{
			base.transform.position += Vector3.right * leftOverflow;
		}
	}
}
