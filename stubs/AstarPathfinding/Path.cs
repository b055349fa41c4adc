// Stand-in for Pathfinding.Path, Pathfinding.ABPath, OnPathDelegate and PathCompleteState. An ABPath is the
// straight line from the point of the graph nearest to the start to the point nearest to the goal.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public enum PathCompleteState { NotCalculated, Error, Complete, Partial }

    public abstract class Path
    {
        public OnPathDelegate callback;
        public List<GraphNode> path = new List<GraphNode>();
        public List<Vector3> vectorPath = new List<Vector3>();
        bool returned;

        public PathCompleteState CompleteState { get; protected set; }
        public bool error => CompleteState == PathCompleteState.Error;
        public string errorLog { get; private set; } = "";

        public bool IsDone() => returned;

        public void FailWithError(string msg)
        {
            errorLog += msg;
            CompleteState = PathCompleteState.Error;
        }

        internal abstract void Calculate();

        internal void Return()
        {
            returned = true;
            callback?.Invoke(this);
        }
    }

    public class ABPath : Path
    {
        public Vector3 originalStartPoint, originalEndPoint, startPoint, endPoint;
        public GraphNode startNode, endNode;

        public static ABPath Construct(Vector3 start, Vector3 end, OnPathDelegate callback = null) =>
            new ABPath { originalStartPoint = start, originalEndPoint = end, callback = callback };

        internal override void Calculate()
        {
            if (error) return;
            var start = AstarPath.active.GetNearest(originalStartPoint, NNConstraint.Default);
            var end = AstarPath.active.GetNearest(originalEndPoint, NNConstraint.Default);
            if (start.node == null) { FailWithError("Couldn't find a node close to the start point"); return; }
            if (end.node == null) { FailWithError("Couldn't find a node close to the end point"); return; }
            startNode = start.node; endNode = end.node;
            startPoint = start.position; endPoint = end.position;
            path.Clear(); vectorPath.Clear();
            path.Add(startNode);
            // The node list holds only the start and end nodes here (one node when both are the
            // same), while the real ABPath search lists every node along the route it finds.
            if (endNode != startNode) path.Add(endNode);
            vectorPath.Add(startPoint);
            vectorPath.Add(endPoint);
            CompleteState = PathCompleteState.Complete;
        }
    }
}
