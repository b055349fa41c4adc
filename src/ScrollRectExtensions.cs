/*
 * Computes a normalized scroll position that brings a child into view, offset by half the
 * viewport. Canvases are force-updated first so the rect sizes read here are current.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ScrollRectExtensions {
	/// <summary>
	/// Same as ScrollRect.NormalizedPosition but with the offset for viewport size
	/// </summary>
	public static Vector2 GetSnapToPositionToBringChildIntoView(this ScrollRect instance, RectTransform child) {
		Canvas.ForceUpdateCanvases();
		Vector2 viewportSize = instance.viewport.rect.size;
		Vector2 contentSize = instance.content.sizeDelta;
		Vector3 childLocalPosition = child.localPosition;
		Vector2 result = Vector2.zero;
		// Each axis is (child position minus half the viewport) over content size, clamped to
		// 0..1; child x 600, viewport 400, content 1000 gives 0.4, and positions below half the
		// viewport give 0.
		result.x = Mathf.Clamp01(
			(childLocalPosition.x - viewportSize.x / 2) / contentSize.x
		);
		result.y = Mathf.Clamp01(
			(childLocalPosition.y - viewportSize.y / 2) / contentSize.y
		);
		return result;
	}
}
