/*
 * Keeps a set of registered transforms from overlapping by nudging pairs apart a little every
 * frame. Subclasses supply the transforms through AddTransformToEnforce and
 * RemoveTransformToEnforce, called from their startImpl hook or later. In LateUpdate either a
 * chain of three parallel jobs runs (collect bounds, find overlapping pairs, push each transform
 * away), or a main-thread loop queries Physics2D circles instead, depending on useJobs, which the
 * J key toggles. The scheduled job is left running past the frame, so every method that touches
 * the shared native containers first completes enforceJobHandle.
 */
using System.Collections.Generic;
using Unity.Burst;
using Unity.Collections;
using Unity.Jobs;
using UnityEngine;
using UnityEngine.Jobs;

public abstract class AbstractCollisionEnforcer : MonoBehaviour
{
    /// <summary>
    /// Physics2D.OverlapCircleNonAlloc writes at most this many hits; any further overlaps in the
    /// same query are ignored.
    /// </summary>
    private readonly Collider2D[] allocBufferColl = new Collider2D[100];
    /// <summary>
    /// Used only by the main-thread path: transforms already pushed this frame, so a neighbour is
    /// not moved twice by different queries.
    /// </summary>
    private readonly HashSet<Transform> movedFlagHS = new HashSet<Transform>();
    private readonly List<Transform> transformsToEnforce = new List<Transform>();

    private NativeArray<Bounds> bounds;
    private UnityEngine.Jobs.TransformAccessArray _transformAccessArray;
    private CollisionEnforceJob enforceJob;
    private JobHandle enforceJobHandle;
    /// <summary>
    /// Filled by FindOverlapsJob with key = index of a transform and value = index of another
    /// transform whose bounds contain its position.
    /// </summary>
    private NativeMultiHashMap<int, int> matchingIndices;
    /// <summary>
    /// One slot per transform index: zeroed in CollectPositionsJob and set to 1 by
    /// CollisionEnforceJob once that transform has been moved.
    /// </summary>
    private NativeArray<int> movedFlags;

    [SerializeField] private float radius;

    [SerializeField] private LayerMask raycastMask;

    [SerializeField] private bool useJobs;
    private bool dirty;
    private NativeArray<Vector3> transformPositions;

    /// <summary>
    /// Called at the end of Start, after the native containers exist, so overrides can register
    /// transforms right away.
    /// </summary>
    protected abstract void startImpl();

    private void Start()
    {
        _transformAccessArray = new UnityEngine.Jobs.TransformAccessArray(300);
        matchingIndices = new NativeMultiHashMap<int, int>(40000, Allocator.Persistent);
        bounds = new NativeArray<Bounds>(300, Allocator.Persistent);
        transformPositions = new NativeArray<Vector3>(300, Allocator.Persistent);
        movedFlags = new NativeArray<int>(500, Allocator.Persistent);
        dirty = true;
        startImpl();
    }

    protected abstract void onDestroyImpl();

    private void OnDestroy()
    {
        // The last scheduled job may still be reading these containers, so it must finish before
        // any of them is disposed.
        enforceJobHandle.Complete();
        _transformAccessArray.Dispose();
        matchingIndices.Dispose();
        movedFlags.Dispose();
        transformPositions.Dispose();
        bounds.Dispose();
        onDestroyImpl();
    }

    protected void AddTransformToEnforce(Transform t)
    {
        // A TransformAccessArray cannot be changed while a scheduled job uses it, so the pending
        // job is finished first; the whole array is then rebuilt from the list.
        enforceJobHandle.Complete();
        transformsToEnforce.Add(t);
        _transformAccessArray.SetTransforms(transformsToEnforce.ToArray());
        dirty = true;
    }

    protected void RemoveTransformToEnforce(Transform t)
    {
        enforceJobHandle.Complete();
        transformsToEnforce.Remove(t);
        _transformAccessArray.SetTransforms(transformsToEnforce.ToArray());
        dirty = true;
    }

    private void LateUpdate()
    {
        if (useJobs)
        {
            if (movedFlags != default)
            {
                // Finishes last frame's chain before its map is cleared and the containers are
                // reused for this frame's jobs.
                enforceJobHandle.Complete();
                matchingIndices.Clear();
            }

            if (dirty)
            {
                dirty = false;
            }

            // The three jobs are chained by handle: bounds must be written before overlaps are
            // searched, and overlaps must be found before transforms are pushed.
            var boundHandle = new CollectPositionsJob
            {
                bounds = bounds,
                movedFlag = movedFlags,
                radius = radius
            }.Schedule(_transformAccessArray);
            var collectHandle = new FindOverlapsJob
            {
                allBounds = bounds, matchingIndices = matchingIndices.ToConcurrent(), radiusToCheck = radius
            }.Schedule(_transformAccessArray, boundHandle);
            enforceJob = new CollisionEnforceJob
            {
                bounds = bounds,
                deltaTime = Time.deltaTime,
                matchingIndices = matchingIndices,
                movedFlags = movedFlags
            };
            // Not completed here; it runs until the next LateUpdate, Add/Remove call or OnDestroy
            // completes it.
            enforceJobHandle = enforceJob.Schedule(_transformAccessArray, collectHandle);
        }

        if (!useJobs)
        {
            movedFlagHS.Clear();

            foreach (var t in transformsToEnforce)
            {
                if (t == null || t.Equals(null))
                {
                    continue;
                }

                // A transform already pushed as someone's neighbour this frame is skipped as a
                // query centre.
                if (movedFlagHS.Contains(t))
                {
                    continue;
                }

                var p = t.position;
                var circleNonAlloc = Physics2D.OverlapCircleNonAlloc(p, radius, allocBufferColl, raycastMask.value);
                for (var i = 0; i < circleNonAlloc; i++)
                {
                    var hitTransform = allocBufferColl[i].transform;
                    if (hitTransform == t)
                    {
                        continue;
                    }

                    if (movedFlagHS.Contains(hitTransform))
                    {
                        continue;
                    }

                    //check if the collider is a wall or something
                    if (hitTransform.GetComponents<IPathfinder>().Length == 0)
                    {
                        continue;
                    }

                    // Direction from the hit towards t; if both share a position the normalized
                    // vector is zero, so a random direction with components in 0..1 is used
                    // instead.
                    var n = (p - hitTransform.position).normalized;
                    if (Mathf.Approximately(n.sqrMagnitude, 0))
                    {
                        n = new Vector2(Random.value, Random.value);
                    }

                    // With deltaTime 0.016 each side moves 0.032 units, so separation is gradual
                    // over frames rather than instant.
                    var delta = Time.deltaTime * 2 * (Vector2) n;
                    hitTransform.Translate(-delta);
                    t.Translate(delta);
                    // Only hitTransform is skipped by the check above, so t itself can still be
                    // pushed by several neighbours in one query.
                    movedFlagHS.Add(hitTransform);
                    movedFlagHS.Add(t);
                }
            }
        }
    }

    private void Update()
    {
        // Sets the frame-rate cap every frame, in the same method that reads the J key to switch
        // between the job and main-thread paths.
        Application.targetFrameRate = 1000;
        if (Input.GetKeyUp(KeyCode.J))
        {
            useJobs = !useJobs;
        }
    }

    [BurstCompile]
    public struct CollectPositionsJob : IJobParallelForTransform
    {
        [WriteOnly] public NativeArray<int> movedFlag;
        [WriteOnly] public NativeArray<Bounds> bounds;
        [ReadOnly] public float radius;

        public void Execute(int index, TransformAccess transform)
        {
            movedFlag[index] = 0;
            // A box of side 2*radius in x and y, with zero depth, centred on the transform.
            bounds[index] = new Bounds(transform.position, new Vector3(radius * 2, radius * 2));
        }
    }

    [BurstCompile]
    public struct FindOverlapsJob : IJobParallelForTransform
    {
        [ReadOnly] public NativeArray<Bounds> allBounds;
        [ReadOnly] public float radiusToCheck;

        [WriteOnly] public NativeMultiHashMap<int, int>.Concurrent matchingIndices;

        public void Execute(int index, TransformAccess transform)
        {
            // Compares against every slot of the bounds array, so the cost per transform grows
            // with the array length.
            for (var i = 0; i < allBounds.Length; i++)
            {
                if (i == index)
                {
                    continue;
                }

                var bounds = allBounds[i];
                if (!bounds.Contains(transform.position))
                {
                    continue;
                }

                matchingIndices.Add(index, i);
            }
        }
    }

    [BurstCompile]
    public struct CollisionEnforceJob : IJobParallelForTransform
    {
        [ReadOnly] public NativeArray<Bounds> bounds;
        [ReadOnly] public NativeMultiHashMap<int, int> matchingIndices;
        public NativeArray<int> movedFlags;
        [ReadOnly] public float deltaTime;

        public void Execute(int index, TransformAccess transform)
        {
            if (movedFlags[index] == 1)
            {
                return;
            }

            // A transform with no overlapping entries is left where it is.
            if (!matchingIndices.TryGetFirstValue(index, out var value, out var iterator))
            {
                return;
            }

            do
            {
                var otherBounds = bounds[value];
                // Moves away from each overlapping centre in turn; z is zeroed so the push stays
                // in the 2D plane, and the steps from several neighbours add up.
                var n = (transform.position - otherBounds.center).normalized;
                n.z = 0;
                var delta = deltaTime * 2 * n;
                transform.position += delta;
                movedFlags[index] = 1;
            } while (matchingIndices.TryGetNextValue(out value, ref iterator));
        }
    }
}
