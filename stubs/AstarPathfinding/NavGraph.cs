// Stand-in for Pathfinding.NavGraph (the base of the graphs) and Pathfinding.AstarData (the graphs that an
// AstarPath holds).
using System;
using UnityEngine;

namespace Pathfinding
{
    public abstract class NavGraph
    {
        public string name;
        public uint graphIndex;

        /// <summary>Builds the graph's nodes from its settings.</summary>
        internal abstract void ScanInternal();

        /// <summary>Applies a graph update to the nodes it covers.</summary>
        internal abstract void UpdateArea(GraphUpdateObject update);

        public abstract NNInfo GetNearest(Vector3 position, NNConstraint constraint);
    }

    public class AstarData
    {
        public NavGraph[] graphs = new NavGraph[0];
        public GridGraph gridGraph;

        public NavGraph AddGraph(Type type)
        {
            var graph = (NavGraph)Activator.CreateInstance(type);
            graph.graphIndex = (uint)graphs.Length;
            Array.Resize(ref graphs, graphs.Length + 1);
            graphs[graphs.Length - 1] = graph;
            if (gridGraph == null) gridGraph = graph as GridGraph;
            return graph;
        }
    }
}
