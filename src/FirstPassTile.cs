/*
 * Asset of a cluster of tile prefabs placed together before the map is filled (e.g. a factory or a special
 * building spanning several tiles), with the smallest map size (in tiles) it fits.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "New First Pass Tile", menuName = "Generator/First Pass Tile")]
public class FirstPassTile : ScriptableObject {
    public Vector2Int minMapSize = Vector2Int.one;
    public List<FirstPassSubTile> SubTiles = new List<FirstPassSubTile>();
}
