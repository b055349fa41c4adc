using UnityEngine;

public class PointingHand : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private float angle;
    [SerializeField] private Vector2 offset;

    /// <summary>
    /// Temporarily parents this UI element to the target, so that a zero anchored position puts it
    /// at the target's anchor; it then shifts the element by the offset and rotates it.
    /// </summary>
    private void OnEnable()
    {
        var parent = transform.parent;
        transform.SetParent(target);
        var rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(0f,0f);
        rectTransform.Translate(offset);
        rectTransform.rotation = Quaternion.Euler(0, 0, angle);
        // SetParent keeps the world position by default, so returning to the old parent leaves the
        // hand where it was placed.
        transform.SetParent(parent);
    }
}
