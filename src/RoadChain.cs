/*
 * The tiles of one connected stretch of road on the tile map.
 */
using System.Collections.Generic;

public class RoadChain {
    public List<Tile> RoadTiles = new List<Tile>();

    /// <summary>A new chain without tiles.</summary>
    public static RoadChain Empty => new RoadChain();
}
