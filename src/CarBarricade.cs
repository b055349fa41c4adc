/*
 * Holds a barricade that blocks pathfinding until it is removed. On enable it sets the child
 * destroyable's health from the threat level and refreshes the A* graph inside graphBounds.
 * RemoveBarricade hides the obstacles, refreshes that area, hides the destroyable and raises
 * WasRemoved.
 */
using System;
using Pathfinding;
using UnityEngine;

public class CarBarricade : MonoBehaviour
{
    DestroyableHouse destroyable;

    [SerializeField]
    Collider2D graphBounds;
    GraphUpdateManager graphManager;
    public GraphNode[] Nodes { get; set; }

    [SerializeField]
    Transform obstacleHolder;

    public event Action WasRemoved;

    public void RemoveBarricade()
    {
        // The obstacles are switched off before the graph update is requested, so the update sees
        // the area as open.
        obstacleHolder.gameObject.SetActive(false);
        updateGraph();

        destroyable.gameObject.SetActive(false);

        WasRemoved?.Invoke();
    }

    void OnEnable()
    {
        setupDestroyable();
        updateGraph();
    }

    void updateGraph()
    {
        AstarPath.active.UpdateGraphs(graphBounds.bounds);
    }

    void setupDestroyable()
    {
        destroyable = GetComponentInChildren<DestroyableHouse>();
        // Health scales with threat, so threat level 2 gives 200 + 500 * 2 = 1200.
        destroyable.SetHealth(200 + 500 * GameObjectSingleton<ZombieThreatManager>.Instance.ZombieThreatLevel);
    }
}
