/*
 * Empty sealed MonoBehaviour that adds no fields or behaviour of its own.
 */
using UnityEngine;

public sealed class LootObserver : MonoBehaviour
{
}
