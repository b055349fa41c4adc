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
		float num = (float)Screen.width / canvas.referenceResolution.x;
		float num2 = padding * num;
		float num3 = (float)Screen.height / canvas.referenceResolution.y;
		float num4 = padding * num3;
		Bounds worldBounds = myRect.GetWorldBounds();
		if (useYClamp)
		{
			float num5 = worldBounds.max.y + num4 - (float)Screen.height;
			float num6 = 0f - worldBounds.min.y + num4;
			if (num5 > 0f && num6 > 0f)
			{
				num5 = 0f;
				num6 = 0f;
			}
			if (num5 > 0f)
			{
				base.transform.position += Vector3.down * num5;
			}
			if (num6 > 0f)
			{
				base.transform.position += Vector3.up * num6;
			}
		}
		if (!useXClamp)
		{
			return;
		}
		float num7 = worldBounds.max.x + num2 - (float)Screen.width;
		float num8 = 0f - worldBounds.min.x + num2;
		if (num7 > 0f && num8 > 0f)
		{
			return;
		}
		if (num7 > 0f)
		{
			base.transform.position += Vector3.left * num7;
		}
		if (num8 > 0f)
		{
			base.transform.position += Vector3.right * num8;
		}
	}
}
