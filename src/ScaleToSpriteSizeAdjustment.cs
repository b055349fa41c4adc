/*
 * On a resizable map prefab: after the prefab's rect changed size, fits the sprites and box colliders of
 * all its children to their rects.
 */
using UnityEngine;

public class ScaleToSpriteSizeAdjustment : MonoBehaviour {
    public void RescaleAllChildren() {
        foreach (RectTransform child in GetComponentsInChildren<RectTransform>(true)) {
            child.RescaleComponents();
        }
    }
}
