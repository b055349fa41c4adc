/*
 * Marks a map location where characters can spawn. It exposes two inspector flags, zombie-only and
 * priority, and through IPlayableMapRequired asks that the whole GameObject be destroyed when the
 * spot is not playable.
 */
using MapGeneration;
using UnityEngine;

public class SpawnPoint : MonoBehaviour, IPlayableMapRequired
{
    [SerializeField]
    private bool onlyForZombies;
    [SerializeField]
    private bool prioritySpawnPoint;

    public bool OnlyForZombies
    {
        get { return onlyForZombies; }
    }

    public bool PrioritySpawnPoint
    {
        get { return prioritySpawnPoint; }
    }

    public bool DestroyWholeGameObjectWhenNotPlayable
    {
        get { return true; }
    }

    public void PushBackwards(float distance)
    {
        Vector3 pushedPos = transform.localPosition;
        // The world-space up vector is subtracted from the local position, so the distance matches
        // world units only under an unrotated, unscaled parent.
        pushedPos -= transform.up * distance;
        transform.localPosition = pushedPos;
    }
}
