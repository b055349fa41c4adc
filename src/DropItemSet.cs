/*
 * Weighted drop option: an amount, a weight and candidate item prefabs.
 */
using UnityEngine;

[System.Serializable]
public struct DropItemSet {
    public int amount;
    public int weight;
    public GameObject[] itemPrefab;
}
