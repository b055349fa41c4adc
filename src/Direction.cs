/// <summary>
/// Four serializable cardinal directions, Up being 0.
/// </summary>
[System.Serializable]
public enum Direction {
    Up,
    Down,
    Left,
    Right
}
