/*
 * Decides once at start, using the map generator's random source, whether this object stays. If
 * not, it is destroyed at once. Otherwise it waits for the map to finish loading, emits a burst of
 * colored pixel particles at its position and then destroys itself.
 */
using UnityEngine;
using MapGeneration;

public class SpawnParticleBurst : MonoBehaviour
{

    [SerializeField]
    private Color[] colors;
    [SerializeField]
    private float minRadius;
    [SerializeField]
    private float maxRadius;
    [SerializeField]
    private int minParticles;
    [SerializeField]
    private int maxParticles;
    [SerializeField]
    private float chanceToSpawn;

    private PixelParticleSpawner particleEmitter;
    private bool destroying = false;
    private GameObject myGO;
    private MapGenerationCoordinator mapGen;

    void Start()
    {
        myGO = gameObject;
        // The roll is divided by 100, which makes chanceToSpawn a fraction; a roll of 30 gives
        // 0.30, which passes when chanceToSpawn is 0.5.
        if (((float)MapGeneratorRandomInstance.Next(0, 101) / 100.0f) < chanceToSpawn)
        {
            mapGen = GameObjectSingleton<MapGeneration.MapGenerationCoordinator>.Instance;
            mapGen.MapDoneLoading += autoDestruct;
        }
        else
        {
            DestroyThis();
        }
    }

    private void autoDestruct()
    {
        // myGO is set only in Start. The destroying flag stops a second burst if the event fires
        // again before the deferred Destroy takes effect.
        if (myGO == null) return;
        if (destroying) return;
        destroying = true;
        particleEmitter = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<PixelParticleSpawner>();

        if (particleEmitter != null)
        {
            // The radius and particle-count ranges are packed as (min, max) vectors.
            particleEmitter.DoEmit(transform, colors, new Vector2(minRadius, maxRadius), new Vector2(minParticles, maxParticles));
        }

        if (mapGen != null)
        {
            mapGen.MapDoneLoading -= autoDestruct;
        }

        DestroyThis();
    }
    private void DestroyThis()
    {
        // Null until Start has run, so nothing is destroyed before that.
        if (myGO == null) return;
        Destroy(myGO);
    }

    /// <summary>
    /// Covers destruction before the map finished loading, when autoDestruct never got to
    /// unsubscribe.
    /// </summary>
    private void OnDestroy()
    {
        if (mapGen != null)
        {
            mapGen.MapDoneLoading -= autoDestruct;
        }
    }
}
