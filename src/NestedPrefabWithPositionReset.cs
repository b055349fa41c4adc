/*
 * Instantiates each non-null prefab in the array under attachTo and resets its local position.
 * Subclasses override Awake to gate spawning or to remove the component afterwards, and override
 * ResetPosition to adjust the layout.
 */
using UnityEngine;

public class NestedPrefabWithPositionReset : MonoBehaviour
{
    [SerializeField]
    private Transform attachTo;

    [SerializeField]
    private GameObject[] prefabs;
      protected virtual void Awake()
    {
        SpawnAllPrefabs();
    }

    protected void SpawnAllPrefabs()
    {
        foreach (var prefab in prefabs)
        {
            if (prefab != null)
            {
                SpawnPrefab(prefab);
            }
        }
    }

    protected void SpawnPrefab(GameObject prefab)
    {
        // Falls back to this object's own transform and stores it, so later spawns reuse it.
        if (attachTo == null)
        {
            attachTo = transform;
        }
        var spawnedPrefab = Instantiate(prefab, attachTo);
        ResetPosition(spawnedPrefab);
    }

    protected virtual void ResetPosition(GameObject spawnedPrefab)
    {
        Transform trans  = spawnedPrefab.transform;
        // Discards whatever local position the prefab carries, so every spawned prefab sits at
        // attachTo's origin.
        trans.localPosition = Vector3.zero;
        trans.localScale = spawnedPrefab.transform.localScale;
    }
}
