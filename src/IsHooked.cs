/*
 * Marker on a hooked character that keeps its hook effect object for reuse.
 */
using UnityEngine;

public class IsHooked : MonoBehaviour
{
    public GameObject EffectRepresentation;
}
