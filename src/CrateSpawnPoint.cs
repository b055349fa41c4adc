/*
 * Marks a crate spawn spot with a priority flag, and its whole object is destroyed when not
 * playable.
 */
using UnityEngine;

public class CrateSpawnPoint : MonoBehaviour, IPlayableMapRequired
{
    [SerializeField]
    bool priority;
    public bool Priority => priority;
    public bool DestroyWholeGameObjectWhenNotPlayable => true;
}
