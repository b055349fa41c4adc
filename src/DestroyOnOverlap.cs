/*
 * Resolves overlaps between placed objects. At Start, each one tests a box over its world bounds
 * and tells every other overlapping DestroyOnOverlap to destroy its toDestroy target one frame
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyOnOverlap : MonoBehaviour
{
    [SerializeField] private LayerMask raycastingLayer;

    [SerializeField] private GameObject toDestroy;

    private Bounds bounds;
    private Collider2D myCollider;

    // Start is called before the first frame update
    void Start()
    {
        myCollider = GetComponent<Collider2D>();
        // Bounds come from the RectTransform, so this object needs one.
        bounds = GetComponent<RectTransform>().GetWorldBounds();

        // An angle of 0 gives an axis-aligned box, and only colliders on raycastingLayer count.
        var colliders = Physics2D.OverlapBoxAll(bounds.center, bounds.size, 0, raycastingLayer);

        foreach (var overlapCollider in colliders)
        {
            // Its own collider is skipped so it does not schedule itself.
            if (overlapCollider != myCollider)
            {
                var destroy = overlapCollider.GetComponent<DestroyOnOverlap>();
                if (destroy != null)
                {
                    destroy.ScheduleDestroy();
                }
            }
        }
    }

    public void ScheduleDestroy()
    {   
        StartCoroutine(DestroyNextFrame());
    }

    private IEnumerator DestroyNextFrame()
    {
        // Each overlapping object runs this check in its own Start, so both sides of an overlap
        // can be scheduled.
        yield return null;
        Destroy(toDestroy);
    }
}
