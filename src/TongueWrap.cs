/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;

public sealed class TongueWrap : MonoBehaviour
{
}
