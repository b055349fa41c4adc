/*
 * Tells whether one position can be walked to from another on the pathfinding graphs: both must lie near a
 * walkable node (within maxNearestNodeDistance; negative: any distance) and the two nodes must be joined
 * by walkable nodes. The joined areas of a grid graph are worked out once and again after each scan or
 * graph update. Without pathfinding in the scene nothing is in the way.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public static class ReachabilityExtension {
    private static readonly Dictionary<GraphNode, int> areas = new Dictionary<GraphNode, int>();

    static ReachabilityExtension() {
        AstarPath.OnPostScan += _ => areas.Clear();
        AstarPath.OnGraphsUpdated += _ => areas.Clear();
    }

    public static bool IsReachableFrom(this Vector3 target, Vector3 from, float maxNearestNodeDistance = 1f) {
        if (AstarPath.active == null) {
            return true;
        }
        GraphNode targetNode = nearestWalkableNode(target, maxNearestNodeDistance);
        GraphNode fromNode = nearestWalkableNode(from, maxNearestNodeDistance);
        if (targetNode == null || fromNode == null) {
            return false;
        }
        return targetNode == fromNode || areaOf(targetNode) == areaOf(fromNode);
    }

    public static bool IsReachableFrom(this Transform target, Vector3 from) {
        return target.position.IsReachableFrom(from);
    }

    private static GraphNode nearestWalkableNode(Vector3 position, float maxDistance) {
        NNInfo info = AstarPath.active.GetNearest(position, NNConstraint.Default);
        if (info.node == null || (maxDistance >= 0f && (info.position - position).magnitude > maxDistance)) {
            return null;
        }
        return info.node;
    }

    private static int areaOf(GraphNode node) {
        if (!areas.TryGetValue(node, out int area)) {
            labelAreas(node.Graph as GridGraph);
            areas.TryGetValue(node, out area);
        }
        return area;
    }

    /// <summary>Gives each walkable node of the grid the number of its area (4-neighbour flood fill).</summary>
    private static void labelAreas(GridGraph graph) {
        if (graph == null || graph.nodes == null) {
            return;
        }
        var byCell = new Dictionary<Vector2Int, GridNode>();
        foreach (GridNode node in graph.nodes) {
            if (node.Walkable) {
                byCell[new Vector2Int(node.XCoordinateInGrid, node.ZCoordinateInGrid)] = node;
            }
        }
        Vector2Int[] steps = { Vector2Int.up, Vector2Int.down, Vector2Int.left, Vector2Int.right };
        int nextArea = areas.Count + 1;
        var open = new Queue<GridNode>();
        foreach (GridNode start in byCell.Values) {
            if (areas.ContainsKey(start)) {
                continue;
            }
            int area = nextArea++;
            areas[start] = area;
            open.Enqueue(start);
            while (open.Count > 0) {
                GridNode current = open.Dequeue();
                var cell = new Vector2Int(current.XCoordinateInGrid, current.ZCoordinateInGrid);
                foreach (Vector2Int step in steps) {
                    if (byCell.TryGetValue(cell + step, out GridNode neighbour) && !areas.ContainsKey(neighbour)) {
                        areas[neighbour] = area;
                        open.Enqueue(neighbour);
                    }
                }
            }
        }
    }
}
