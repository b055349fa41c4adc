/*
 * Serializable list of tile prefabs.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct TilePrefabGroup {
    public List<TilePrefab> Tiles;
}
