/*
 * Empty marker component used only to tag the object carrying it.
 */
using UnityEngine;

public sealed class TutorialAirstrikeTreeMarker : MonoBehaviour
{
}
