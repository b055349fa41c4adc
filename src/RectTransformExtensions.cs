/*
 * RectTransform helpers of the map generation and the UI: world-space bounds and rect of the four corners,
 * setting the rect's size, the translation from a point of the rect to its pivot, fitting sprites and box
 * colliders to the rect, and turning images that stand upright.
 */
using UnityEngine;
using UnityEngine.UI;

public static class RectTransformExtensions {
    private static readonly Vector3[] corners = new Vector3[4];

    /// <summary>Axis-aligned world bounds around the rect's four corners.</summary>
    public static Bounds GetWorldBounds(this RectTransform rectTransform) {
        rectTransform.GetWorldCorners(corners);
        Bounds bounds = new Bounds(corners[0], Vector3.zero);
        for (int i = 1; i < corners.Length; i++) {
            bounds.Encapsulate(corners[i]);
        }
        return bounds;
    }

    /// <summary>The world bounds as a 2D rect.</summary>
    public static Rect GetWorldRect(this RectTransform rectTransform) {
        Bounds bounds = rectTransform.GetWorldBounds();
        return new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
    }

    /// <summary>Gives the rect this local size, whatever its anchors.</summary>
    public static void SetSize(this RectTransform rectTransform, Vector2 size) {
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
    }

    /// <summary>World translation from the point of the rect at normalized position <paramref name="pivot"/>
    /// to the rect's own pivot: placing the transform at a point plus this puts that point of the rect there.</summary>
    public static Vector2 GetTranslationToSpecificPivot(this RectTransform rectTransform, Vector2 pivot) {
        Vector2 local = Vector2.Scale(rectTransform.pivot - pivot, rectTransform.rect.size);
        return rectTransform.rotation * Vector3.Scale(local, rectTransform.lossyScale);
    }

    public static Vector2 GetTranslationToBottomLeftPivot(this RectTransform rectTransform) {
        return rectTransform.GetTranslationToSpecificPivot(Vector2.zero);
    }

    public static Vector2 GetTranslationToTopLeftPivot(this RectTransform rectTransform) {
        return rectTransform.GetTranslationToSpecificPivot(Vector2.up);
    }

    /// <summary>Fits the sliced or tiled sprite and the box collider of this object to the rect.</summary>
    public static void RescaleComponents(this RectTransform rectTransform) {
        Rect rect = rectTransform.rect;
        SpriteRenderer spriteRenderer = rectTransform.GetComponent<SpriteRenderer>();
        if (spriteRenderer != null && spriteRenderer.drawMode != SpriteDrawMode.Simple) {
            spriteRenderer.size = rect.size;
        }
        BoxCollider2D boxCollider = rectTransform.GetComponent<BoxCollider2D>();
        if (boxCollider != null) {
            boxCollider.size = rect.size;
            boxCollider.offset = rect.center;
        }
    }

    /// <summary>Turns the image a quarter when its sprite is higher than wide, so it lies flat; else upright.</summary>
    public static void RotateIfImageTooHigh(this RectTransform rectTransform) {
        Image image = rectTransform.GetComponent<Image>();
        if (image == null || image.sprite == null) {
            return;
        }
        Rect spriteRect = image.sprite.rect;
        rectTransform.localEulerAngles = new Vector3(0f, 0f, spriteRect.height > spriteRect.width ? 90f : 0f);
    }
}
