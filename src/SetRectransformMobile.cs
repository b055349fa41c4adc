/*
 * Holds a size, pivot and anchor range from the inspector that setupAnchors writes onto this
 * object's RectTransform.
 */
using UnityEngine;

public class SetRectransformMobile : MonoBehaviour
{
    [SerializeField] private float height;
    [SerializeField] private Vector2 maxAnchor;
    [SerializeField] private Vector2 minAnchor;
    [SerializeField] private Vector2 pivot;
    [SerializeField] private float width;

    private void OnEnable()
    {
    }

    private void setupAnchors()
    {
        var rect = GetComponent<RectTransform>();
        // sizeDelta is measured relative to the anchor span, so with differing min and max anchors
        // these values act as offsets, not absolute size.
        rect.sizeDelta = new Vector2(width, height);
        rect.pivot = pivot;
        rect.anchorMin = minAnchor;
        rect.anchorMax = maxAnchor;
    }
}
