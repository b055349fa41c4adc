/*
 * UI variant that spawns all prefabs on Awake and then removes the component. Each spawned prefab
 * is stretched to fill its parent rect.
 */
using UnityEngine;

public class NestedPrefabWithRectReset : NestedPrefabWithPositionReset
{
    protected override void Awake()
    {
        SpawnAllPrefabs();
        Destroy(this);
    }

    protected override void ResetPosition(GameObject spawnedPrefab)
    {
        base.ResetPosition(spawnedPrefab);
        
        // The prefab root must have a RectTransform. Anchors from 0 to 1 with zero offsets make it
        // match the parent's size, with a centered pivot and unit scale, and any
        // ScaleToSpriteSizeAdjustment then rescales its children.
        RectTransform rect = spawnedPrefab.GetComponent<RectTransform>();
        rect.anchorMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.pivot = new Vector2(0.5f, 0.5f);

        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
        rect.localScale = Vector3.one;
        
        ScaleToSpriteSizeAdjustment scale = spawnedPrefab.GetComponent<ScaleToSpriteSizeAdjustment>();
        if (scale)
        {
            scale.RescaleAllChildren();
        }
    }
}
