/*
 * Fills this RectTransform's world bounds with one or two rows of randomly chosen, randomly sized
 * CompositePrefab instances: a front row along the bottom edge and, when there is room, a back row
 * along the top edge. generate registers with SubGenerationProgressStatus, waits priority + 1
 * frames, and filters the prefabs by width and height. fillRowWithPrefabs then places each row
 * left to right, centres it, destroys pieces that overlap other colliders on the placement layer,
 * reparents the rest and flags the row's end pieces. The ContactFilter2D must be built before
 * generate runs because checkCollision reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MapGeneration
{
    
    public class BorderPlacementGenerator : MonoBehaviour, ISubSectionGenerator
    {
        /// <summary>
        /// Per-row wrapper holding a prefab and its remaining uses. A negative count is never
        /// decremented, so it acts as unlimited.
        /// </summary>
        private class PrefabsWithUses
        {
            public int            uses;
            public CompositePrefab prefab;
        }

        [SerializeField] private bool            alwaysFillHeight;
        [SerializeField] private float           backPadding;
        private                  ContactFilter2D filter;
        [SerializeField] private float           frontPadding;
        [SerializeField] private CompositePrefab[] prefabs;
        [SerializeField] private bool            singleLine;
        [SerializeField] private int priority = 0;

        public void StartDecoration()
        {
            // Overlap checks only consider the coordinator's placement layers.
            filter = new ContactFilter2D
            {
                layerMask = GameObjectSingleton<MapGenerationCoordinator>.Instance.PlacementLayerMask,
                useLayerMask = true,
            };
            
            StartCoroutine(generate());
        }

        [Button]
        private void Place()
        {
            filter = new ContactFilter2D
            {
                layerMask = GameObjectSingleton<MapGenerationCoordinator>.Instance.PlacementLayerMask,
                useLayerMask = true,
            };
            // Seeds the shared generator from the current tick count, kept within int range, so
            // each editor press gives a different layout.
            MapGeneratorRandomInstance.InitState((int)(DateTime.UtcNow.Ticks % 2147483647));
            StartCoroutine(generate());
        }

        [Button]
        private void DeleteAllChildren()
        {
            // The children are copied to a list first so that destroying them does not change the
            // collection being enumerated.
            transform.Cast<Transform>().ToList().ForEach(o => DestroyImmediate(o.gameObject));
        }

        [Button]
        private void PlaceWithDeletion()
        {
            DeleteAllChildren();
            Place();
        }

        private void Start()
        {
            StartDecoration();
        }

        private void OnDisable()
        {
            SubGenerationProgressStatus.Unregister(this);
        }

        private void OnDestroy()
        {
            SubGenerationProgressStatus.Unregister(this);
        }

        private IEnumerator generate()
        {
            // Every exit path below unregisters, as do OnDisable and OnDestroy, so the progress
            // status does not wait on a generator that has finished or gone.
            SubGenerationProgressStatus.Register(this);

            // Higher priority waits more frames before reading bounds; priority 0 waits one frame.
            for (int i = 0; i < priority + 1; i++)
            {
                yield return null; //wait one Frame
            }
            
            RectTransform rectTransform = (RectTransform) transform;
            Bounds bounds = rectTransform.GetWorldBounds();

            float width = bounds.size.x;
            CompositePrefab[] possiblePrefabsX = GetXSupportingPrefabs(prefabs, width);
            // If no prefab fits the width, nothing is placed.
            if (possiblePrefabsX.Length == 0)
            {
                SubGenerationProgressStatus.Unregister(this);
                yield break;
            }

            CompositePrefab[] possiblePrefabsX2 = GetXSupportingPrefabs(prefabs, width);
            // Each row gets half the height (extents.y) minus its own padding. Example: height 4
            // with frontPadding 0.5 leaves 1.5 for the front row.
            CompositePrefab[] possiblePrefabsY =
                GetYSupportingPrefabs(prefabs, bounds.extents.y - frontPadding);
            CompositePrefab[] possiblePrefabsY2 =
                GetYSupportingPrefabs(prefabs, bounds.extents.y - backPadding);

            // Two rows are used only when prefabs fit both half-height rows and the width, and
            // singleLine is off.
            bool useRow2 = possiblePrefabsY.Length != 0 &&
                           possiblePrefabsY2.Length != 0 &&
                           possiblePrefabsX2.Length != 0 &&
                           !singleLine;
            
            // In single-row mode the front row may use the full height minus frontPadding (3.5 in
            // the example above).
            var possiblePrefabsRow1 =
                (useRow2 ? possiblePrefabsY : GetYSupportingPrefabs(prefabs, bounds.size.y - frontPadding))
                .Intersect(possiblePrefabsX).ToArray();

            float xPos = bounds.min.x;
            List<Transform> placedPrefabList = new List<Transform>();
            fillRowWithPrefabs(possiblePrefabsRow1,
                ref placedPrefabList,
                width,
                xPos,
                (useRow2 ? bounds.extents.y : bounds.size.y) - frontPadding,
                (section) => { return bounds.min.y + frontPadding;});

            if (useRow2)
            {
                // The back row draws from prefabs that fit both the width and the back
                // half-height.
                possiblePrefabsRow1 = possiblePrefabsX2.Intersect(possiblePrefabsY2).ToArray();
                
                fillRowWithPrefabs(possiblePrefabsRow1,
                    ref placedPrefabList,
                    width,
                    xPos,
                    bounds.extents.y - backPadding,
                    (section) => { return bounds.max.y - section.height - backPadding; });
            }

            SubGenerationProgressStatus.Unregister(this);
        }

        /// <summary>
        /// Places random prefabs left to right from xPos until no candidate remains. The function
        /// passed in sets each piece's y from its chosen section. placedPrefabList is shared across
        /// both rows, so collision checks ignore every piece placed in this generation.
        /// </summary>
        private void fillRowWithPrefabs(CompositePrefab[] possiblePrefabs,
            ref List<Transform> placedPrefabList,
            float availableHorizontalSpace,
            float xPos,
            float availableVerticalSpace,
            Func<Rect, float> yPosCalculation)
        {
            PrefabsWithUses lastPlacedPrefab = null;
            List<PrefabsWithUses> prefabsWithUses = new List<CompositePrefab>(possiblePrefabs).Select(p =>
                new PrefabsWithUses {uses = p.MaxUses, prefab = p}
            ).ToList();
            var instantiatedRow = new List<Transform>();
            while (prefabsWithUses.Count > 0)
            {
                List<PrefabsWithUses> possible =
                    prefabsWithUses.Where(t => t.prefab.RepeatableInLine || t != lastPlacedPrefab).ToList();
                // This case arises when the only candidate left is the last placed, non-repeatable
                // prefab.
                if (possible.Count == 0)
                    break; //there are no other prefabs to choose from, we're done here
                int index = MapGeneratorRandomInstance.Next(0, possible.Count);
                PrefabsWithUses next = possible[index];
                lastPlacedPrefab = next;
                // Uses go down only when positive. A prefab with MaxUses 0 is placed once and then
                // dropped by the RemoveAll below.
                if (next.uses > 0)
                    next.uses--;
                CompositePrefab selectedPrefab = Instantiate(next.prefab);
                var bounds = ((RectTransform) selectedPrefab.transform).GetWorldBounds();
                var section = new Rect();
                // A maximum scale below 1 means no upper limit.
                float maxWidthScale = selectedPrefab.MaximumWidthScale < 1 ? float.PositiveInfinity : selectedPrefab.MaximumWidthScale;
                float maxHeightScale = selectedPrefab.MaximumHeightScale < 1 ? float.PositiveInfinity : selectedPrefab.MaximumHeightScale;
                // If the prefab at maximum scale reaches the remaining space, it takes all of it.
                // Otherwise the width is drawn in thousandths between the base width and the
                // smaller of the space and the maximum width. Example: base 1.2, scale 2, space 5
                // draws from Next(1200, 2400) / 1000.
                float newWidth = (bounds.size.x * maxWidthScale) >= availableHorizontalSpace ? availableHorizontalSpace : MapGeneratorRandomInstance.Next((int)(bounds.size.x * 1000 ), (int)(Mathf.Min(availableHorizontalSpace, bounds.size.x * maxWidthScale) * 1000)) / (float)1000;
                float maxHeight = Mathf.Min(availableVerticalSpace, bounds.size.y * maxHeightScale);
                // The height is either the largest allowed or drawn in thousandths between the
                // base height and that limit.
                float newHeight = alwaysFillHeight ? maxHeight : MapGeneratorRandomInstance.Next((int)(bounds.size.y * 1000 ), (int)(maxHeight * 1000)) / (float)1000;
                section.size = new Vector2(newWidth, newHeight);

                float yPos = yPosCalculation(section); 
                
                section.position = new Vector2(xPos, yPos);
                // Advances the cursor and shrinks the remaining space by the section just used.
                xPos += section.width;
                availableHorizontalSpace -= section.width;
                selectedPrefab.FitInSection(section);
                placedPrefabList.Add(selectedPrefab.transform);
                instantiatedRow.Add(selectedPrefab.transform);
                // Drops candidates whose base width no longer fits the remaining space, or whose
                // uses have run out. The loop ends when the list is empty.
                prefabsWithUses.RemoveAll(c => ((RectTransform)c.prefab.transform).GetWorldBounds().size.x >= availableHorizontalSpace || c.uses == 0);
            }
            

            // Order matters: the row is centred before collision checks so the overlap test sees
            // final positions, and end flags are set last.
            placeInMiddle(availableHorizontalSpace, instantiatedRow);
            cleanupAndReparent(placedPrefabList, transform);
            notifyEndPrefabs(instantiatedRow);
        }

        private CompositePrefab[] GetYSupportingPrefabs(CompositePrefab[] prefabs, float availableHeight)
        {
            return prefabs.Where(c => ((RectTransform)c.transform).GetWorldBounds().size.y <= availableHeight).ToArray();
        }

        private CompositePrefab[] GetXSupportingPrefabs(CompositePrefab[] prefabs, float availableWidth)
        {
            return prefabs.Where(c => ((RectTransform)c.transform).GetWorldBounds().size.x <= availableWidth).ToArray();
        }

        /// <summary>
        /// Shifts every piece right by half the unused width. Example: 1 unit left over moves each
        /// piece by 0.5.
        /// </summary>
        private static void placeInMiddle(float availableSpace, List<Transform> placedPrefabs)
        {
            if (availableSpace > 0)
            {
                foreach (Transform transform in placedPrefabs)
                {
                    transform.Translate((Vector2.right * availableSpace) / 2, Space.World);
                }
            }
        }

        /// <summary>
        /// Parents non-overlapping pieces under this object and destroys the rest, removing them
        /// from the shared list as well. The shared list also holds earlier rows, so those pieces
        /// are checked again on later calls.
        /// </summary>
        private void cleanupAndReparent(List<Transform> placedPrefabs, Transform parent)
        {
            List<Transform> cleanupList = new List<Transform>();
            foreach (Transform prefab in placedPrefabs)
            {
                // Syncs transforms before each check so the physics queries see positions set by
                // FitInSection and the centring step.
                Physics2D.SyncTransforms();
                if (checkCollision(prefab, placedPrefabs) <= 0)
                    prefab.SetParent(parent);
                else
                    cleanupList.Add(prefab);
            }

            while (cleanupList.Count > 0)
            {
                var toDestroy = cleanupList.First();
                cleanupList.Remove(toDestroy);
                placedPrefabs.Remove(toDestroy);
                DestroyImmediate(toDestroy.gameObject);
            }
        }

        /// <summary>
        /// Counts overlaps between a piece's construction collider (or its first collider) and
        /// colliders on the placement layer, ignoring the piece's own colliders and those of any
        /// already placed piece.
        /// </summary>
        private int checkCollision(Transform prefab, List<Transform> placedPrefabs)
        {
            Collider2D[] colliders = prefab.gameObject.GetComponentsInChildren<Collider2D>();
            Collider2D constructionCollider =
                colliders.FirstOrDefault(c => c.name == GenerationUtil.constructionColliderName);
            if (constructionCollider == null)
                constructionCollider = colliders[0];
            // OverlapCollider writes at most 20 results into this buffer.
            Collider2D[] results = new Collider2D[20]; //no collider will hit 20 others.
            constructionCollider.OverlapCollider(filter, results);
            var placedColliders =
                placedPrefabs.SelectMany(p => p.GetComponentsInChildren<Collider2D>())
                    .ToArray();
            return results.Count(c =>
            {
                return c != null //should not be necessary since count only counts non-null, but let's check anyway
                       && !colliders.Contains(c) //skip our own colliders
                       && !placedColliders.Contains(c); //skip already placed colliders
            });
        }

        /// <summary>
        /// Marks the first piece as a left edge and the last as a right edge (a single piece gets
        /// both), then applies edges on every piece. Pieces destroyed during cleanup compare equal
        /// to null and are skipped, so a destroyed end piece leaves that end unflagged.
        /// </summary>
        private void notifyEndPrefabs(List<Transform> placedPrefabs)
        {
            if (placedPrefabs.Count == 0)
                return;
            SetPrefabEdge(placedPrefabs[0],true);
            SetPrefabEdge(placedPrefabs[placedPrefabs.Count-1],false);
            foreach (Transform orderedPlacedPrefab in placedPrefabs)
            {
                if (orderedPlacedPrefab != null)
                {
                    IBorderEdge[] borders = orderedPlacedPrefab.GetComponentsInChildren<IBorderEdge>();
                    if (borders != null)
                        foreach (IBorderEdge border in borders)
                        {
                            border.ApplyEdge();
                        }
                }
            }
        }

        private void SetPrefabEdge(Transform prefab, bool left)
        {
            if(prefab ==null)
                return;
            var borders = prefab.GetComponentsInChildren<IBorderEdge>();
            if(borders == null)
                return;
            foreach (var border in borders)
            {
                if(left)
                    border.IsLeftEdge = true;
                else
                    border.IsRightEdge = true;
            }
        }
    }
}
