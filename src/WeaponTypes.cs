/*
 * An empty sealed component with no fields or behavior of its own.
 */
using UnityEngine;

public sealed class WeaponTypes : MonoBehaviour
{
}
