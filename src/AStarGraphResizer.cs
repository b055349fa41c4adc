/*
 * When map generation reports new bounds, resizes the grid graph at the configured index to cover
 * them while keeping its node size.
 */
using MapGeneration;
using UnityEngine;
using UnityEngine.Tilemaps;
using Pathfinding;

/// <summary>
/// Class to auto resize the AStar map bounds to the actual tilemap after generation
/// </summary>
public class AStarGraphResizer : MonoBehaviour {
	[SerializeField] private int mapGraphIndex;

	private AstarPath astar;
	private MapGenerationCoordinator mapgen;

	private void Start() {
		astar = GetComponent<AstarPath>();
		mapgen = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MapGenerationCoordinator>();
		mapgen.MapResized += MapResized;
	}

	private void OnDestroy() {
		if (mapgen != null) {
			mapgen.MapResized -= MapResized;
		}
	}

	private void MapResized(Bounds bounds) {
		GridGraph graph;
		// If the graph at that index is of another type, it is left unchanged.
		if ((graph = astar.graphs[mapGraphIndex] as GridGraph) != null) {
			Debug.Log($"map is {bounds.size.x}x{bounds.size.y}");
			float tileSize = graph.nodeSize;
			// Node counts round to the nearest whole number. For example, bounds 40.4 wide with
			// node size 0.5 give 81 nodes.
			int tileCountX = Mathf.RoundToInt(bounds.size.x / graph.nodeSize);
			int tileCountY = Mathf.RoundToInt(bounds.size.y / graph.nodeSize);
			graph.SetDimensions(tileCountX, tileCountY, tileSize);
			// Only the dimensions and the center change; no Scan call is made here.
			graph.center = bounds.center;
		}
	}
}
