/*
 * Base for world objects that hold one pickup, exposing it for inspection and removal and giving
 * characters its position as a target.
 */
using UnityEngine;

public abstract class AbstractItemContainer : MonoBehaviour, ICharacterTarget
{
    public abstract ICharacterPickup ContainedItem { get; }

    public abstract ICharacterPickup PickUpItem();

    public Vector3 Position => transform.position;
}
