/*
 * A prefab and how many instances to pre-pool.
 */
using UnityEngine;

[System.Serializable]
public struct PrePoolSet {
    public GameObject prefabToPool;
    public int quantity;
}
