/*
 * Empty sealed component that carries no state or behaviour of its own.
 */
using UnityEngine;

public sealed class BaseEquip : MonoBehaviour
{
}
