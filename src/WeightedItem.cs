/*
 * An item prefab that can drop and its weight: it is drawn weight times as often as weight 1.
 */
using System;
using UnityEngine;

[Serializable]
public struct WeightedItem {
    public GameObject itemPrefab;
    public int weight;
}
