/*
 * Sets the particle shape's x and y scale to this RectTransform's size, at start and again when
 * the map finishes loading, after which the component destroys itself. It does nothing outside
 * play mode.
 */
using MapGeneration;
using UnityEngine;

[ExecuteInEditMode]
public class ResizeParticleShapeToRectTransform : MonoBehaviour 
{
    ParticleSystem particles;
    RectTransform   rect;

    MapGenerationCoordinator mapGen;

    void Start () 
    {
        if (!Application.isPlaying) return;

        mapGen = GameObjectSingleton<MapGenerationCoordinator>.Instance;
        mapGen.MapDoneLoading += OnMapDoneLoading;

        DoResizing();
    }

    void OnMapDoneLoading()
    {
        DoResizing();

        Destroy(this);
    }

    void OnDestroy()
    {
        if (mapGen != null)
            mapGen.MapDoneLoading -= OnMapDoneLoading;
    }

    void FindParticleSystem() 
    {
        if (particles == null) 
            particles = GetComponent<ParticleSystem>();
        if (rect == null) 
            rect = GetComponent<RectTransform>();
    }

    void DoResizing() 
    {
        FindParticleSystem();

        // A missing component skips the resize.
        if (particles == null) return;
        if (rect == null) return;
        
        // The shape module is a handle into the particle system, so setting scale on this local
        // still updates the system.
        var shape = particles.shape;
        
        var s  = shape.scale;
        s.x = rect.rect.size.x;
        s.y = rect.rect.size.y;

        shape.scale = s;
    }
}
