/*
 * Serializable group of first-pass clusters: up to GenerationCount times, with the given chance each, one
 * of the possible clusters that fits the map is placed. Required packages are placed first, and a cluster
 * that does not fit makes the earlier ones move.
 */
using System.Collections.Generic;

[System.Serializable]
public class FirstPassPackage {
    public bool RequiredToPlace;
    public int GenerationCount = 8;
    public float chanceToGenerateEach = 1f;
    public List<FirstPassTile> possibleTiles = new List<FirstPassTile>();
}
