/*
 * Marks a spot that needs a playable map, so the whole object is removed when the map is not
 * playable; Awake always destroys its children.
 */
using UnityEngine;

public class BillBoardSpawnPoint : MonoBehaviour, IPlayableMapRequired
{
    #region MONOBEHAVIOUR ================================================================
    public bool DestroyWholeGameObjectWhenNotPlayable
    {
        get { return true; }
    }

    void Awake()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
    #endregion ===========================================================================
}
