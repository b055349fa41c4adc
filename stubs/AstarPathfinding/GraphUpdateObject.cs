// Stand-in for Pathfinding.GraphUpdateObject: a change to the nodes inside bounds (here: their walkability),
// queued with AstarPath.UpdateGraphs.
using UnityEngine;

namespace Pathfinding
{
    public class GraphUpdateObject
    {
        public Bounds bounds;
        public bool updatePhysics = true;
        public bool modifyWalkability;
        public bool setWalkability;

        public GraphUpdateObject() { }

        public GraphUpdateObject(Bounds b) { bounds = b; }
    }
}
