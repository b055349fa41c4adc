/*
 * Rescans the pathfinding graphs for a newly generated map and tells when that is done: on the frame after
 * MapDoneLoading (so every listener of that event has subscribed and the graph was resized to the map),
 * AstarPath scans and GraphScanned is raised.
 */
using System;
using System.Collections;
using MapGeneration;
using UnityEngine;

public class GraphUpdateManager : GameObjectSingleton<GraphUpdateManager> {
    private MapGenerationCoordinator mapGen;

    protected override bool dontDestroyOnLoad => false;

    public event Action GraphScanned;

    private void Start() {
        mapGen = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MapGenerationCoordinator>();
        if (mapGen != null) {
            mapGen.MapDoneLoading += OnMapDoneLoading;
        }
    }

    private void OnDestroy() {
        if (mapGen != null) {
            mapGen.MapDoneLoading -= OnMapDoneLoading;
        }
    }

    private void OnMapDoneLoading() {
        StartCoroutine(scanNextFrame());
    }

    private IEnumerator scanNextFrame() {
        yield return null;
        if (AstarPath.active != null) {
            AstarPath.active.Scan();
        }
        GraphScanned?.Invoke();
    }
}
