/*
 * Sizes and decorates a street intersection after the streets around it exist. One frame after
 * Start, finalize reads this object's world bounds and its child named Intersection. For each
 * check collider, it finds the overlapping LineMarker colliders and keeps one per
 * StreetFinalizationGenerator. A street whose cross-width rounds to the intersection's width marks
 * that check collider's side as counted. Any other street grows the bounds through
 * adjustIntersectionColliderPositions, which may also move the check colliders that later
 * iterations overlap with. The final bounds size and place the intersection sprite, and the number
 * of counted sides chooses between one straight line prefab and one end prefab per side from
 * config.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Bounds = UnityEngine.Bounds;
using Vector3 = UnityEngine.Vector3;

namespace MapGeneration
{
  /// <summary>
  /// The checkColliders are looked up by the names Right, Left, Top and Bottom with First, which
  /// throws when a needed name is absent.
  /// </summary>
  public class IntersectionFinalizationGenerator : MonoBehaviour
  {
    /// <summary>
    /// These names are compared against GameObject names of the check colliders and of this
    /// object's children.
    /// </summary>
    private const string Right        = "Right";
    private const string Intersection = "Intersection";
    private const string LineMarker   = "LineMarker";
    private const string Left         = "Left";
    private const string Bottom       = "Bottom";
    private const string Top          = "Top";

    [SerializeField]
    private Collider2D[] checkColliders;

    [SerializeField]
    private StreetConfiguration config;



    private void Start()
    {
      // finalize runs as a coroutine so it can wait a frame before measuring.
      StartCoroutine(finalize());
    }

    private IEnumerator finalize()
    {
      // Waits one frame before reading bounds and overlaps, so objects set up in the same frame
      // are seen.
      yield return null;

      var thisRect = (RectTransform) transform;
      var bounds   = thisRect.GetWorldBounds();
      var spriteRenderer = thisRect
                           .Cast<Transform>()
                           .First(t => t.name == Intersection)
                           .GetComponent<SpriteRenderer>();

      float width = bounds.size.x;
      // The intersection's width in map units, rounded: for example, with a factor of 2, a width
      // of 2.4 gives 4.8, which rounds to 5.
      int streetWidth = Mathf.RoundToInt(width * GenerationUtil.UnityUnitsToMapUnits);

      var countedStreets    = new List<Collider2D>();
      var contactFilter2D   = new ContactFilter2D().NoFilter();

      foreach (var c in checkColliders)
      {
        // Fixed buffer of ten slots: overlaps beyond ten are not returned, and unused slots stay
        // null.
        var colliders    = new Collider2D[10];
        var numColliders = c.OverlapCollider(contactFilter2D, colliders);

        // Drops empty slots, keeps only LineMarker colliders, and reduces them to one per owning
        // street, so a street touching with several markers is handled once.
        var streetColliders = colliders
                              .Where(c => c != null && c.name == LineMarker)
                              .GroupBy(c => c.GetComponentInParent<StreetFinalizationGenerator>())
                              .Select(g => g.First())
                              .ToArray();

        foreach (var col in streetColliders)
        {
          var streetRect      = (RectTransform) col.GetComponentInParent<StreetFinalizationGenerator>().transform;
          var streetBounds    = streetRect.GetWorldBounds();
          // Any non-zero z rotation counts as vertical, which decides whether the x or y size is
          // the street's cross-width.
          var verticalStreet  = streetRect.eulerAngles.z != 0;

          // A street exactly as wide as the intersection (after rounding) records the check
          // collider, not the street, so each side is counted at most once.
          if (verticalStreet && Mathf.RoundToInt(streetBounds.size.x * GenerationUtil.UnityUnitsToMapUnits) == streetWidth ||
              !verticalStreet && Mathf.RoundToInt(streetBounds.size.y * GenerationUtil.UnityUnitsToMapUnits) == streetWidth)
          {
            if (!countedStreets.Contains(c))
            {
              countedStreets.Add(c);
            }
            continue;
          }

          // Snapshot of the bounds before this street grows them, so the adjustment moves side
          // colliders only by this street's added overhang.
          var initialBounds = bounds;

          spriteRenderer.sortingOrder = 2; // place intesection sprites above the normal street grrabage street sprites
          bounds = adjustIntersectionColliderPositions(bounds, c, streetBounds, initialBounds);
        }
      }

      // Applies the grown bounds to the Intersection child: size, then position from the bounds'
      // bottom-left corner in local space plus the pivot offset.
      var intersectionRect = (RectTransform) spriteRenderer.transform;
      intersectionRect.SetSize(bounds.size);
      intersectionRect.localPosition = (Vector2) thisRect.InverseTransformPoint(bounds.min) + intersectionRect.GetTranslationToBottomLeftPivot();
      intersectionRect.RescaleComponents();

      // first check is to check if it's a straight completely redirected street that requires special line sprites
      if (countedStreets.Count == 2 && streetWidth >= config.lines[0].minWidth)
      {
        // Takes the last entry in list order whose minWidth is at most streetWidth, which the
        // guard above ensures exists when lines[0] qualifies.
        var spawnedEnd = Instantiate(config.lines.Last(p => p.minWidth <= streetWidth).prefab);
        // Drawn at order 3, above the intersection sprite's order 2.
        spawnedEnd.GetComponent<SpriteRenderer>().sortingOrder = 3;
        var rect = (RectTransform) spawnedEnd.transform;

        // if it's rotated, rotate the prefab and ignore the other potentialy two streets because they don't matter anymore!

        const string left = "Left";
        const string right = "Right";
        // The first counted side decides the orientation: Left or Right gives a horizontal line
        // spanning the sprite's width from the Left collider, anything else a 90° line from the
        // Bottom collider.
        if (countedStreets[0].name == left || countedStreets[0].name == right)
        {
          rect.SetSize(new Vector2(spriteRenderer.bounds.size.x, rect.GetWorldBounds().size.y));
          rect.position = (Vector2) checkColliders.First(c => c.name == left).transform.position +
                          rect.GetTranslationToSpecificPivot(new Vector2(0.0f, 0.5f));
        }
        else
        {
          rect.SetSize(new Vector2(spriteRenderer.bounds.size.y, rect.GetWorldBounds().size.y));
          rect.rotation = Quaternion.Euler(0, 0, 90);
          rect.position = (Vector2) checkColliders.First(c => c.name == Bottom).transform.position + rect.GetTranslationToSpecificPivot(new Vector2(0.0f, 0.5f));
        }

        rect.RescaleComponents();
        rect.SetParent(thisRect);
      }
      else if (countedStreets.Count > 2 && streetWidth >= config.ends[0].minWidth)
      {
        // One end prefab per counted side, placed at that side's check collider.
        foreach (var spawn in countedStreets.Select(c => c.transform).ToArray())
        {
          var endRect = (RectTransform) Instantiate(config.ends.Last(p => p.minWidth <= streetWidth).prefab).transform;
          // The end's height is set to the intersection's original width, keeping the prefab's own
          // width.
          endRect.SetSize(new Vector2(endRect.rect.size.x, width));

          adjustRotationBasedOnName(spawn, endRect);

          // Pivot (1, 0.5) puts the end's right-middle point on the collider before rotation is
          // applied.
          endRect.position = (Vector2) spawn.position + endRect.GetTranslationToSpecificPivot(new Vector2(1f, 0.5f));
          endRect.RescaleComponents();
          endRect.SetParent(thisRect);
        }
      }
    }

    /// <summary>
    /// Stretches the bounds along the side's axis to cover the street's full extent while keeping
    /// that side's edge fixed. Bounds is a struct, so the caller sees the result only through the
    /// return value. For example, with the intersection at y 0 to 2 and a Right street at y -1 to
    /// 3, the bounds become y -1 to 3. The Bottom collider then moves down by 1 and the Top
    /// collider up by 1.
    /// </summary>
    private Bounds adjustIntersectionColliderPositions(Bounds intersectionBounds, Collider2D checkCollider, Bounds streetBounds, Bounds initialBounds)
    {
      switch (checkCollider.name)
      {
        case Right:
          intersectionBounds.Encapsulate(new Vector2(intersectionBounds.max.x, streetBounds.min.y));
          intersectionBounds.Encapsulate(new Vector2(intersectionBounds.max.x, streetBounds.max.y));

          // if we are using the second collider for a surrounded street, repositon it
          if (intersectionBounds.min.y < initialBounds.min.y)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Bottom).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(0, intersectionBounds.min.y - initialBounds.min.y);
          }

          if (intersectionBounds.max.y > initialBounds.max.y)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Top).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(0, intersectionBounds.max.y - initialBounds.max.y);
          }

          break;
        case Left:
          intersectionBounds.Encapsulate(new Vector2(intersectionBounds.min.x, streetBounds.min.y));
          intersectionBounds.Encapsulate(new Vector2(intersectionBounds.min.x, streetBounds.max.y));

          // if we are using the second collider for a surrounded street, repositon it
          if (intersectionBounds.min.y < initialBounds.min.y)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Bottom).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(0, intersectionBounds.min.y - initialBounds.min.y);
          }

          if (intersectionBounds.max.y > initialBounds.max.y)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Top).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(0, intersectionBounds.max.y - initialBounds.max.y);
          }

          break;
        // Same as the side cases, but widening along x and moving the Left and Right colliders.
        case Top:
          intersectionBounds.Encapsulate(new Vector2(streetBounds.min.x, intersectionBounds.max.y));
          intersectionBounds.Encapsulate(new Vector2(streetBounds.max.x, intersectionBounds.max.y));

          if (intersectionBounds.min.x < initialBounds.min.x)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Left).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(intersectionBounds.min.x - initialBounds.min.x, 0);
          }

          if (intersectionBounds.max.x > initialBounds.max.x)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Right).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(intersectionBounds.max.x - initialBounds.max.x, 0);
          }

          break;
        case Bottom:
          intersectionBounds.Encapsulate(new Vector2(streetBounds.min.x, intersectionBounds.min.y));
          intersectionBounds.Encapsulate(new Vector2(streetBounds.max.x, intersectionBounds.min.y));

          // if we are using the second collider for a surrounded street, repositon it
          if (intersectionBounds.min.x < initialBounds.min.x)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Left).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(intersectionBounds.min.x - initialBounds.min.x, 0);
          }

          if (intersectionBounds.max.x > initialBounds.max.x)
          {
            var transForAdjustment = checkColliders.First(c => c.name == Right).transform;
            transForAdjustment.position = (Vector2) transForAdjustment.position + new Vector2(intersectionBounds.max.x - initialBounds.max.x, 0);
          }

          break;
      }

      return intersectionBounds;
    }

    /// <summary>
    /// Left keeps the prefab's own rotation; Right is 180°, Top 270° and Bottom 90°, and other
    /// names leave it unchanged.
    /// </summary>
    private static void adjustRotationBasedOnName(Transform spawnTrans, Transform endTrans)
    {
      switch (spawnTrans.name)
      {
        case Right:
          endTrans.rotation = Quaternion.Euler(0, 0, 180);
          break;
        case Left:
          break;
        case Top:
          endTrans.rotation = Quaternion.Euler(0, 0, 270);
          break;
        case Bottom:
          endTrans.rotation = Quaternion.Euler(0, 0, 90);
          break;
      }
    }
  }
}
