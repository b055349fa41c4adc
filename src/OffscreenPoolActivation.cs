/*
 * Marks a prefab whose pooled instances stay active and are parked off screen instead of being
 * deactivated when the GameObjectPool takes them back.
 */
using UnityEngine;

public class OffscreenPoolActivation : MonoBehaviour {
}
