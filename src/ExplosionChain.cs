/*
 * Plays a one-shot chain of explosions, one per explosion point in array order, each after a
 * random delay between minDelay and maxDelay. Each step plays a sound, takes a particle effect
 * from the shared pool and returns it after timeBeforePooling. When the configured count is
 * reached it shows the rubble and swaps the DestroyableHouse sprite. After the last point
 * OnFinishedExploding fires. Start must run before StartExplosionChain, because it caches the pool
 * and the sound spawner.
 */
using System;
using DG.Tweening;
using ZENRIVAN.OptimizationTools;
using UnityEngine;
using Random = UnityEngine.Random;

public class ExplosionChain : MonoBehaviour
{
    [SerializeField]
    private float minDelay;

    [SerializeField]
    private float maxDelay;

    [SerializeField]
    private float timeBeforePooling;
    
    [SerializeField]
    private Transform explosionPrefab;

    [SerializeField]
    private Transform[] explosionPoints;
    
    [SerializeField]
    private VariableSound sound;
    
    // Destroyable House
    
    [SerializeField]
    private int bombToChangeSprite;
    
    [SerializeField]
    private Sprite destroyedSprite;
    
    [SerializeField]
    private GameObject rubble;

    /// <summary>
    /// Counts the explosions so far; it is also the 1-based index of the current point, and any
    /// nonzero value blocks a restart.
    /// </summary>
    private int timesExploded = 0;
    
    private GameObjectPool pool;
    private SoundSpawner soundSpawner;

    public event Action<ExplosionChain> OnFinishedExploding; 

    private void Start()
    {
        pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;
        soundSpawner = GameObjectSingleton<SoundSpawner>.Instance;
    }

    public void StartExplosionChain()
    {
        // Nothing resets timesExploded, so the chain runs at most once per component, and never
        // when there are no points.
        if (explosionPoints.Length == 0 || timesExploded > 0)
        {
            return;
        }
        Explode();
    }

    private void Explode()
    {
        // Delayed calls can arrive after the object was destroyed, so they stop here.
        if (this == null)
        {
            return;
        }
        timesExploded++;
        // The counter is raised first, so the index is one less: with 3 points the first call uses
        // point 0.
        soundSpawner.PlaySound(sound, explosionPoints[timesExploded - 1].position);
        Transform newBomb = pool.RequestInstance(explosionPrefab);
        newBomb.position = explosionPoints[timesExploded - 1].position;
        newBomb.GetComponent<ParticleSystem>().Play();
        DOVirtual.DelayedCall(timeBeforePooling, () => 
        {
            if (newBomb == null)
            {
                return;
            }
            pool.ReturnInstance(newBomb);
        });
        // Change Sprite
        if (timesExploded == bombToChangeSprite)
        {
            // This runs once, when timesExploded equals bombToChangeSprite: with 3 points and a
            // value of 2, the second blast reveals the rubble and the destroyed sprite.
            if (rubble != null)
            {
                rubble.SetActive(true);
            }

            if (destroyedSprite != null)
            {
                DestroyableHouse house = GetComponent<DestroyableHouse>();
                if (house != null)
                {
                    house.HouseRenderer.sprite = destroyedSprite;
                }
            }
        }
        // With 3 points, calls 1 and 2 schedule the next blast and call 3 falls through to the
        // event.
        if (timesExploded < explosionPoints.Length)
        {
            DOVirtual.DelayedCall(Random.Range(minDelay, maxDelay), Explode);
            return;
        }
        OnFinishedExploding?.Invoke(this);
    }
}
