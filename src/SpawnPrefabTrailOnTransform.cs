/*
 * Leaves a trail of pooled prefab instances behind a moving parent. StartSpawning shows an item
 * feedback on the parent and then restarts a coroutine that tries one placement every
 * delayBetweenSpawns seconds for spawningDuration seconds. A placement is skipped when a FireTrail
 * collider already lies within colliderCheckRadius of the parent, which keeps the instances spaced
 * apart.
 */
using System.Collections;
using System.Collections.Generic;
using ZENRIVAN.OptimizationTools;
using UnityEngine;

public class SpawnPrefabTrailOnTransform : MonoBehaviour
{
    [SerializeField] private Transform parent;
    [SerializeField] private Transform prefab;
    [SerializeField] private BaseItemDefinition itemRef;
    [SerializeField] private float feedbackShowTime;
    
    [SerializeField] private float spawningDuration = 20f;
    [SerializeField] private float delayBetweenSpawns = 0.2f;
    [SerializeField] private float colliderCheckRadius = 0.2f;

    private ItemFeedbackManager itemFeedbackManager;
    private GameObjectPool pool;

    private void Start()
    {
        // StartSpawning needs Start to have run first, because placements request instances from
        // this pool.
        pool = GameObjectSingleton<DDPoolFactory>.Instance.Pool;
    }

    public void SetPrefab(Transform _prefab)
    {
        prefab = _prefab;
    }

    public void StartSpawning()
    {
        if (itemFeedbackManager == null)
        {
            itemFeedbackManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ItemFeedbackManager>();
        }
        itemFeedbackManager.PlaceWorldFeedbackOnPivot(itemRef.Icon, feedbackShowTime, parent);
        // Stopping first means a second call restarts the full duration instead of running two
        // trails at once.
        StopAllCoroutines();
        StartCoroutine(SpawningRoutine());
    }

    public IEnumerator SpawningRoutine()
    {
        float timeStartedSpawning = Time.time;
        // One WaitForSeconds object is reused for every pause.
        WaitForSeconds wait = new WaitForSeconds(delayBetweenSpawns);
        
        // With the defaults, 20 seconds at 0.2 second gaps gives about 100 placement attempts.
        while (Time.time < timeStartedSpawning + spawningDuration)
        {
            TryToPlacePrefab();
            yield return wait;
        }
    }

    private void TryToPlacePrefab()
    {
        // Only FireTrail components are checked, so the spacing holds only if the prefab carries
        // one.
        foreach (var c in Physics2D.OverlapCircleAll(parent.position, colliderCheckRadius))
        {
            if (c.GetComponent<FireTrail>() != null)
            {
                return; // there is another fire trail nearby
            }
        }
        
        Transform newTransform = pool.RequestInstance(prefab);
        newTransform.position = parent.position;
        
    }
}
