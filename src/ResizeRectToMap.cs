/*
 * Centres this RectTransform on the map's world bounds and sizes it to them plus padding, on
 * enable and on each MapResized. A ScaleToSpriteSizeAdjustment on the same object, if present,
 * then rescales its children.
 */
using UnityEngine;
using MapGeneration;

public class ResizeRectToMap : MonoBehaviour {

    MapGenerationCoordinator mapGen;
    RectTransform rect;

    [SerializeField]
    float padding;

    void OnEnable()
    {
        rect = GetComponent<RectTransform>();
        mapGen = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MapGenerationCoordinator>();
        mapGen.MapResized += MapResized;

        MapResized(mapGen.GetComponent<RectTransform>().GetWorldBounds());
    }

    void OnDisable()
    {
        if (mapGen != null)
            mapGen.MapResized -= MapResized;
    }

    void MapResized(Bounds bounds)
    {
        rect.position = bounds.center;
        // Padding applies on both sides, so 20 x 10 bounds with padding 2 give a 24 x 14
        // sizeDelta.
        rect.sizeDelta = (Vector2)bounds.size +  new Vector2(padding * 2f, padding * 2f);

        var scaleAdjustment = GetComponent<ScaleToSpriteSizeAdjustment>();
        if (scaleAdjustment != null)
        {
            scaleAdjustment.RescaleAllChildren();
        }
    }
}
