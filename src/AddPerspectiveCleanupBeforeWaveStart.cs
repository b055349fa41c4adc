/*
 * Bakes the perspective sort orders of static child objects just before each wave. When the game
 * manager raises BeforeWaveStart, every PerspectiveSortOrder on a static child gets one final
 * update and is then destroyed, so its last sorting order stays fixed. The subscription made in
 * Awake is removed again in OnDestroy.
 */
using System;
using System.Linq;
using UnityEngine;

public class AddPerspectiveCleanupBeforeWaveStart : MonoBehaviour
{
    private RAGameManager gameManager;

    private void Awake()
    {
        gameManager = RAGameManager.FindInstance();
        if (gameManager != null)
        {
            gameManager.BeforeWaveStart += OnBeforeWaveStart;
        }
    }

    private void OnDestroy()
    {
        if (gameManager != null)
        {
            gameManager.BeforeWaveStart -= OnBeforeWaveStart;
        }
    }

    private void OnBeforeWaveStart()
    {
        // Only components whose GameObject is marked static are collected, and the array is built
        // once so both passes work on the same set.
        PerspectiveSortOrder[] staticSortOrders = (from p in GetComponentsInChildren<PerspectiveSortOrder>()
                                        where p.gameObject.isStatic
                                        select p).ToArray();
        PerspectiveSortOrder[] sortOrders = staticSortOrders;
        foreach (PerspectiveSortOrder sortOrder in sortOrders)
        {
            sortOrder.ForceUpdate();
        }

        // Destroying comes in its own pass, so each ForceUpdate (which also updates linked targets
        // and linkees) runs before any component is destroyed.
        sortOrders = staticSortOrders;
        foreach (PerspectiveSortOrder sortOrder in sortOrders)
        {
            UnityEngine.Object.Destroy(sortOrder);
        }
    }
}
