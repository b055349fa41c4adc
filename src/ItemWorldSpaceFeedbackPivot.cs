/*
 * Marks the point where PlaceWorldFeedbackOnPivot anchors world feedback.
 */
using UnityEngine;

public sealed class ItemWorldSpaceFeedbackPivot : MonoBehaviour
{
}
