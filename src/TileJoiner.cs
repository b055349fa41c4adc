/*
 * Serializable set of objects of a tile prefab that are shown or hidden when the tile is joined with its
 * neighbour in the given direction.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TileJoiner {
    public Direction direction;
    public List<GameObject> ShowOnJoin = new List<GameObject>();
    public List<GameObject> HideOnJoin = new List<GameObject>();
}
