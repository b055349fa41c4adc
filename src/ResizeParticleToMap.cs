/*
 * Keeps the shape of each listed particle system sized to the map's world bounds plus padding. It
 * applies the current bounds on enable and again on each MapResized event.
 */
using UnityEngine;
using MapGeneration;

public class ResizeParticleToMap : MonoBehaviour {

    MapGenerationCoordinator mapGen;

    [SerializeField]
    ParticleSystem[] particles;

    [SerializeField]
    float padding;
    [SerializeField]
    bool convertYToZScale;
    [SerializeField]
    float PostAdjustScale = 1;

    void OnEnable()
    {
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
        foreach (var p in particles)
        {
            var shape = p.shape;
            // Padding is added on both sides, so a 10-wide map with padding 1 gives 12. The
            // Vector2 conversion makes z 0.
            shape.scale = (Vector2)bounds.size +  new Vector2(padding * 2f, padding * 2f);
            // When set, y and z swap, so the map height moves to z and y becomes 0.
            if (convertYToZScale)
            {
                var scale = shape.scale;
                float swap = scale.z;
                scale.z = scale.y;
                scale.y = swap;
                shape.scale = scale;
            }
        }
    }
}
