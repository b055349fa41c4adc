/*
 * Raycast filter that rejects every point, so its graphic never takes pointer events. Each test is
 * logged.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TalroDor.VSRATE
{
	public class GraphicIgnoreRaycast : MonoBehaviour,ICanvasRaycastFilter
	{
		public bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera)
		{
				print("screenPoint = "+ screenPoint);
				return false;
		}

	}

}
