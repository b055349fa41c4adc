/*
 * Lays one straight street piece between two end points, one frame after Start. The direction
 * comes from the offset between the end points, and the width comes from this rect's cross-section
 * in map units. The piece is the last configured line whose minWidth fits. It is stretched to the
 * distance between the ends, turned for vertical streets, anchored at the lower or leftmost end
 * and parented here.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace MapGeneration
{
    public class StreetFinalizationGenerator : MonoBehaviour
    {
        [SerializeField] private StreetConfiguration config;
        [SerializeField] private Transform[] endPoints;

        private void Start()
        {
            StartCoroutine(finalize());
        }


        private IEnumerator finalize()
        {
            yield return null;
            var rect = (RectTransform) transform;
            var bounds = rect.GetWorldBounds();
            var middlePoint = (Vector2)(endPoints[0].position - endPoints[1].position);
            // A zero y offset means the ends lie on a horizontal line, so the street's width is
            // the rect's height; otherwise it is the rect's width.
            bool horizontal = Mathf.Approximately(middlePoint.y, 0);
            var actualDimension = horizontal ? bounds.size.y : bounds.size.x;

            int streetWidth = Mathf.RoundToInt(actualDimension * GenerationUtil.UnityUnitsToMapUnits);

            // A street narrower than the first entry's minWidth gets no line piece at all.
            if (streetWidth >= config.lines[0].minWidth)
            {
                // When lines are in ascending order, Last with minWidth <= width picks the widest
                // entry that fits. For example, minWidths 2, 4, 6 and width 5 pick 4.
                var linearPiece = (RectTransform) Instantiate(config.lines.Last(p => p.minWidth <= streetWidth).prefab)
                    .transform;
                linearPiece.SetSize(new Vector2(middlePoint.magnitude, linearPiece.rect.size.y));

                if (horizontal)
                {
                    // Anchored at the end with the smaller x, with the pivot at the left middle,
                    // so the piece extends toward the other end.
                    linearPiece.position = (Vector2)(endPoints[0].position.x < endPoints[1].position.x
                                                         ? endPoints[0].position
                                                         : endPoints[1].position)
                                           + linearPiece.GetTranslationToSpecificPivot(new Vector2(0, 0.5f));
                }
                else // vertical
                {
                    // The vertical case uses the same left-middle pivot after a 90 degree turn, so
                    // it starts at the end with the smaller y.
                    linearPiece.rotation = Quaternion.Euler(0,0,90);
                    linearPiece.position = (Vector2)(endPoints[0].position.y < endPoints[1].position.y
                                                         ? endPoints[0].position
                                                         : endPoints[1].position)
                                           + linearPiece.GetTranslationToSpecificPivot(new Vector2(0, 0.5f));
                }


                linearPiece.SetParent(rect);
                linearPiece.RescaleComponents();

            }
            

        }
    }
}
