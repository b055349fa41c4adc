/*
 * Serializable first-pass tile cluster that the tile map always places at the given grid origin.
 */
using UnityEngine;

[System.Serializable]
public class ForcedTile {
    public FirstPassTile tilePrefab;
    public Vector2 origin;
}
