/*
 * Prepares a marker for a possible vending machine position when it wakes: clears its child
 * objects, and removes itself entirely when it sits under a border tile.
 */
using UnityEngine;

public class VendingMachineSpawnPoint : MonoBehaviour, IPlayableMapRequired
{
    [SerializeField] private bool forceSpawn = false;

    public bool ForceSpawn => forceSpawn;

    public bool DestroyWholeGameObjectWhenNotPlayable => true;

    private void Awake()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        
        // A point inside a border tile is discarded, so spawners searching the scene later never
        // find it.
        if (GetComponentInParent<BorderTileFlag>() != null)
        {
            Destroy(gameObject);
        }
    }
}
