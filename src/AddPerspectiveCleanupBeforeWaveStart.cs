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
        PerspectiveSortOrder[] array = (from p in GetComponentsInChildren<PerspectiveSortOrder>()
                                        where p.gameObject.isStatic
                                        select p).ToArray();
        PerspectiveSortOrder[] array2 = array;
        foreach (PerspectiveSortOrder obj in array2)
        {
            obj.ForceUpdate();
        }

        array2 = array;
        foreach (PerspectiveSortOrder obj2 in array2)
        {
            UnityEngine.Object.Destroy(obj2);
        }
    }
}
