/*
 * Moves a position to a random point on the nearest pathfinding node, or returns it unchanged when
 * there is no graph or no node.
 */
using UnityEngine;

public static class PathfindingHelper
{
    public static Vector3 ClosestPosition(Vector3 pos)
    {
        if (AstarPath.active == null)
        {
            return pos;
        }

        return AstarPath.active.GetNearest(pos).node?.RandomPointOnSurface() ?? pos;
    }
}
