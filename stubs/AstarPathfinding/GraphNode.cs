// Stand-in for Pathfinding.GraphNode and Pathfinding.GridNode: a node of a graph, with its position
// (Int3), walkability and a random point on its surface.
using UnityEngine;

namespace Pathfinding
{
    public abstract class GraphNode
    {
        public Int3 position;
        public bool Walkable { get; set; } = true;

        public abstract NavGraph Graph { get; }

        /// <summary>The point of this node's surface nearest to p.</summary>
        public abstract Vector3 ClosestPointOnNode(Vector3 p);

        public virtual Vector3 RandomPointOnSurface() => (Vector3)position;
    }

    public class GridNode : GraphNode
    {
        readonly GridGraph graph;

        internal GridNode(GridGraph graph, int x, int z)
        {
            this.graph = graph;
            XCoordinateInGrid = x;
            ZCoordinateInGrid = z;
            position = (Int3)graph.CellToWorld(x + .5f, z + .5f);
        }

        public int XCoordinateInGrid { get; }
        public int ZCoordinateInGrid { get; }

        public override NavGraph Graph => graph;

        public override Vector3 ClosestPointOnNode(Vector3 p)
        {
            var cell = graph.WorldToCell(p);
            return graph.CellToWorld(Mathf.Clamp(cell.x, XCoordinateInGrid, XCoordinateInGrid + 1), Mathf.Clamp(cell.y, ZCoordinateInGrid, ZCoordinateInGrid + 1));
        }

        public override Vector3 RandomPointOnSurface() =>
            graph.CellToWorld(XCoordinateInGrid + Random.value, ZCoordinateInGrid + Random.value);
    }
}
