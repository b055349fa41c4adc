/*
 * Serializable part of a first-pass cluster: a tile prefab and its grid offset from the cluster's origin.
 */
using UnityEngine;

[System.Serializable]
public class FirstPassSubTile {
    public TilePrefab tilePrefab;
    public Vector2 posInTile;
}
