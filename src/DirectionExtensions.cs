/*
 * Grid step and opposite of a Direction.
 */
using UnityEngine;

public static class DirectionExtensions {
    /// <summary>
    /// Maps a direction to its unit step on the grid. Up, Down and Left are matched; every other
    /// value, Right included, falls to the default and gives Vector2.right.
    /// </summary>
    public static Vector2 GetVector(this Direction direction) {
        switch (direction) {
            case Direction.Up: return Vector2.up;
            case Direction.Down: return Vector2.down;
            case Direction.Left: return Vector2.left;
            default: return Vector2.right;
        }
    }

    /// <summary>
    /// Returns the opposite direction. As in GetVector, any value not matched above, Right
    /// included, maps to Left.
    /// </summary>
    public static Direction FlipDirection(this Direction direction) {
        switch (direction) {
            case Direction.Up: return Direction.Down;
            case Direction.Down: return Direction.Up;
            case Direction.Left: return Direction.Right;
            default: return Direction.Left;
        }
    }
}
