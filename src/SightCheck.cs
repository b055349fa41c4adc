/*
 * Circle-casts from a start position toward a target and returns the first colliders hit, skipping
 * ignored ones. Trigger hits are turned off for the cast and the previous setting is restored
 * afterwards. The cast radius is 10% wider than given, hits beyond the buffer's length are lost,
 * and at most num colliders are returned, in the order the cast reports them.
 */
using System.Collections.Generic;
using System.Linq;
using BitStrap;
using UnityEngine;

public class SightCheck
{
    public static List<Collider2D> FirstCollidersInSight(int num, Vector3 target, Vector3 startPosition, float range,
            float raycastThickness, Collider2D[] ignoredColliders, ref RaycastHit2D[] allocCache, int layerMask)
    {
        var pushTrigger = Physics2D.queriesHitTriggers;
        Physics2D.queriesHitTriggers = false;
        var size = Physics2D.CircleCastNonAlloc(startPosition, raycastThickness * 1.1f,
            target - startPosition, allocCache, range, layerMask);
        Physics2D.queriesHitTriggers = pushTrigger;
        var result = new List<Collider2D>();
        for (var index = 0; index < size; index++)
        {
            var coll = allocCache[index].collider;
            var ignored = ignoredColliders != null && ignoredColliders.Any(c => c == coll);
            if (ignored)
            {
                continue;
            }
            result.Add(coll);

            if (result.Count == num)
            {
                break;
            }
        }

        return result;
    }
}
