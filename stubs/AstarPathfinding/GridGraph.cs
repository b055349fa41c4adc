// Stand-in for Pathfinding.GridGraph: a grid of width x depth square nodes of nodeSize, centred on center and
// turned by rotation (Euler angles; (-90, 0, 0) lays the grid on the XY plane of a 2D game). Scan builds the
// nodes from the settings then in force; they stay until the next Scan. No obstacle checks: nodes are walkable
// unless a graph update sets them otherwise.
using UnityEngine;

namespace Pathfinding
{
    public class GridGraph : NavGraph
    {
        public Vector3 center;
        public Vector3 rotation;
        public int width = 10;
        public int depth = 10;
        public float nodeSize = 1f;
        public Vector2 unclampedSize = new Vector2(10f, 10f);
        public GridNode[] nodes;

        // The settings the nodes were built with.
        Vector3 scanCenter;
        Quaternion scanRotation = Quaternion.identity;
        float scanNodeSize = 1f;
        int scanWidth, scanDepth;

        public void SetDimensions(int width, int depth, float nodeSize)
        {
            unclampedSize = new Vector2(width, depth) * nodeSize;
            this.width = width;
            this.depth = depth;
            this.nodeSize = nodeSize;
        }

        internal override void ScanInternal()
        {
            scanCenter = center; scanRotation = Quaternion.Euler(rotation); scanNodeSize = nodeSize;
            scanWidth = Mathf.Max(0, width); scanDepth = Mathf.Max(0, depth);
            nodes = new GridNode[scanWidth * scanDepth];
            for (int z = 0; z < scanDepth; z++)
                for (int x = 0; x < scanWidth; x++)
                    nodes[z * scanWidth + x] = new GridNode(this, x, z);
        }

        /// <summary>World point of a position in grid cells (0..width, 0..depth) of the scanned grid.</summary>
        internal Vector3 CellToWorld(float cellX, float cellZ) =>
            scanCenter + scanRotation * new Vector3((cellX - scanWidth * .5f) * scanNodeSize, 0f, (cellZ - scanDepth * .5f) * scanNodeSize);

        /// <summary>Grid-cell position (x, z) of a world point, for the scanned grid.</summary>
        internal Vector2 WorldToCell(Vector3 p)
        {
            var local = Quaternion.Inverse(scanRotation) * (p - scanCenter);
            return new Vector2(local.x / scanNodeSize + scanWidth * .5f, local.z / scanNodeSize + scanDepth * .5f);
        }

        public override NNInfo GetNearest(Vector3 position, NNConstraint constraint)
        {
            if (nodes == null || nodes.Length == 0) return new NNInfo();
            var cell = WorldToCell(position);
            float cx = Mathf.Clamp(cell.x, 0f, scanWidth), cz = Mathf.Clamp(cell.y, 0f, scanDepth);
            GridNode node = nodes[Mathf.Min((int)cz, scanDepth - 1) * scanWidth + Mathf.Min((int)cx, scanWidth - 1)];
            Vector3 point = CellToWorld(cx, cz);

            if (constraint != null && !constraint.Suitable(node))
            {
                node = null;
                float best = float.PositiveInfinity;
                foreach (var n in nodes)
                {
                    if (!constraint.Suitable(n)) continue;
                    var p = n.ClosestPointOnNode(position);
                    float d = (p - position).sqrMagnitude;
                    if (d < best) { best = d; node = n; point = p; }
                }
                if (node == null) return new NNInfo();
            }

            float maxDistance = AstarPath.active != null ? AstarPath.active.maxNearestNodeDistance : 100f;
            if (constraint != null && constraint.constrainDistance && (point - position).sqrMagnitude > maxDistance * maxDistance)
                return new NNInfo();
            return new NNInfo(node, point);
        }

        internal override void UpdateArea(GraphUpdateObject update)
        {
            if (nodes == null || !update.modifyWalkability) return;
            foreach (var n in nodes)
                if (update.bounds.Contains((Vector3)n.position)) n.Walkable = update.setWalkability;
        }
    }
}
