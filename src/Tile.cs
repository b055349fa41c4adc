/*
 * One cell of the tile map grid. A cell starts open (a tile may be placed on it) with one connection of
 * any kind in each direction; placing a tile prefab occupies it and gives it the prefab's connections.
 * The blacklist holds the prefabs already tried on this cell, so a rollback does not place them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tile {
    public Vector2 pos;
    public TileStatus Status;
    public List<Connection> Connections = new List<Connection>();
    public List<TilePrefab> Blacklist = new List<TilePrefab>();
    public TilePrefab Representation;

    public Tile(Vector2 pos) {
        this.pos = pos;
        ResetTile();
    }

    /// <summary>Frees the cell again: open, with a connection of any kind in each direction. The representation
    /// stays assigned, so the caller can destroy it.</summary>
    public void ResetTile() {
        Status = TileStatus.Open;
        Connections.Clear();
        foreach (Direction direction in Enum.GetValues(typeof(Direction))) {
            Connections.Add(new Connection(this, ConnectionType.Anything, direction));
        }
    }

    /// <summary>Takes over the connections the placed prefab specifies.</summary>
    public void SetupNeededConnections(TilePrefab prefab) {
        Connections.Clear();
        foreach (ConnectionSpecification specification in prefab.Connections) {
            Connections.Add(new Connection(this, specification.connectionType, specification.direction));
        }
    }

    public Connection[] GetRoadConnections() {
        return Connections.Where(c => c.connectionType == ConnectionType.Road).ToArray();
    }

    /// <summary>Road connections that lead to a cell where a tile may still be placed.</summary>
    public Connection[] GetOpenRoadConnections() {
        return GetRoadConnections().Where(c => c.ConnectedTile != null && c.ConnectedTile.Status == TileStatus.Open).ToArray();
    }

    /// <summary>Connections of any kind that lead to a cell where a tile may still be placed.</summary>
    public Connection[] GetOpenConnections() {
        return Connections.Where(c => c.ConnectedTile != null && c.ConnectedTile.Status == TileStatus.Open).ToArray();
    }
}
