/*
 * Whether a point can be walked to from another: both must lie on walkable ground of the
 * pathfinding graph. maxNodeDistance (when not negative) is how far the target may lie from its
 * nearest walkable node. Without a graph in the scene everything counts as reachable.
 */
using Pathfinding;
using UnityEngine;

public static class ReachabilityExtension
{
    public static bool IsReachableFrom(this Vector3 target, Vector3 from, float maxNodeDistance = -1f)
    {
        if (AstarPath.active == null)
        {
            return true;
        }

        var start = AstarPath.active.GetNearest(from, NNConstraint.Default);
        var end = AstarPath.active.GetNearest(target, NNConstraint.Default);
        if (start.node == null || end.node == null)
        {
            return false;
        }

        return maxNodeDistance < 0f || Vector2.Distance(end.position, target) <= maxNodeDistance;
    }

    public static bool IsReachableFrom(this Transform target, Vector3 from)
    {
        return target.position.IsReachableFrom(from);
    }
}
