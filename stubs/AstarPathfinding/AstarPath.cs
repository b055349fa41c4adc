// Stand-in for AstarPath (A* Pathfinding Project, global namespace): the scene's pathfinding core. It holds the
// graphs (data), scans them (in Awake when scanOnStartup; a host that adds graphs later calls Scan), applies
// queued graph updates and hands computed paths back to their callbacks in Update, and answers nearest-node
// queries over all graphs.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public delegate void OnScanDelegate(AstarPath script);

    public static AstarPath active;

    public static OnScanDelegate OnPostScan;
    public static OnScanDelegate OnGraphsUpdated;

    public AstarData data = new AstarData();
    public bool scanOnStartup = true;
    public float maxNearestNodeDistance = 100f;

    readonly Queue<GraphUpdateObject> graphUpdates = new Queue<GraphUpdateObject>();
    readonly Queue<Path> pathsToReturn = new Queue<Path>();

    public NavGraph[] graphs => data.graphs;

    protected virtual void Awake()
    {
        active = this;
        if (scanOnStartup) Scan();
    }

    protected virtual void OnDestroy()
    {
        if (active == this) active = null;
    }

    protected virtual void Update()
    {
        FlushGraphUpdates();
        while (pathsToReturn.Count > 0) pathsToReturn.Dequeue().Return();
    }

    public void Scan()
    {
        graphUpdates.Clear();
        foreach (var graph in graphs) graph?.ScanInternal();
        OnPostScan?.Invoke(this);
    }

    public void UpdateGraphs(Bounds bounds) => UpdateGraphs(new GraphUpdateObject(bounds));

    public void UpdateGraphs(GraphUpdateObject update) => graphUpdates.Enqueue(update);

    public void FlushGraphUpdates()
    {
        if (graphUpdates.Count == 0) return;
        while (graphUpdates.Count > 0)
        {
            var update = graphUpdates.Dequeue();
            foreach (var graph in graphs) graph?.UpdateArea(update);
        }
        OnGraphsUpdated?.Invoke(this);
    }

    public NNInfo GetNearest(Vector3 position) => GetNearest(position, NNConstraint.None);

    public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
    {
        var best = new NNInfo();
        float bestDistance = float.PositiveInfinity;
        foreach (var graph in graphs)
        {
            if (graph == null) continue;
            var info = graph.GetNearest(position, constraint);
            if (info.node == null) continue;
            float d = (info.position - position).sqrMagnitude;
            if (d < bestDistance) { bestDistance = d; best = info; }
        }
        return best;
    }

    /// <summary>Computes the path now; its callback runs in the next Update of the active AstarPath.</summary>
    public static void StartPath(Path path, bool pushToFront = false)
    {
        if (active == null)
        {
            Debug.LogError("There is no AstarPath object in the scene or it has not been initialized yet");
            return;
        }
        path.Calculate();
        active.pathsToReturn.Enqueue(path);
    }
}
