/// <summary>
/// Tile occupancy states with fixed values: empty, open and occupied.
/// </summary>
[System.Serializable]
public enum TileStatus {
    Empty = 0,
    Open = 1,
    Occupied = 2,
    Closed = Empty
};
