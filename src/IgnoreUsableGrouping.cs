/*
 * Declares an empty sealed component with no state or behavior of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class IgnoreUsableGrouping : MonoBehaviour
{
}
