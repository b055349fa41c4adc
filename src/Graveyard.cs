/*
 * An empty sealed component that only marks the object it sits on.
 */
using UnityEngine;

public sealed class Graveyard : MonoBehaviour
{
}
