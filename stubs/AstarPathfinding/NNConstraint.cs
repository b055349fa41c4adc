// Stand-in for Pathfinding.NNConstraint (which nodes a nearest-node query may return) and Pathfinding.NNInfo
// (its answer: the node, and the point on it nearest to the query).
using UnityEngine;

namespace Pathfinding
{
    public class NNConstraint
    {
        public bool constrainWalkability = true;
        public bool walkable = true;
        public bool constrainDistance = true;

        public static NNConstraint Default => new NNConstraint();

        public static NNConstraint None => new NNConstraint { constrainWalkability = false, constrainDistance = false };

        public virtual bool Suitable(GraphNode node) => !constrainWalkability || node.Walkable == walkable;
    }

    public struct NNInfo
    {
        public readonly GraphNode node;
        public readonly Vector3 position;

        public NNInfo(GraphNode node, Vector3 position) { this.node = node; this.position = position; }
    }
}
