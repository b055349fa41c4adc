/*
 * A scene point that characters are sent to, exposing its world position.
 */
using UnityEngine;

public class BaseCharacterTarget : MonoBehaviour, ICharacterTarget
{
    public Vector3 Position => this.transform.position;
}
