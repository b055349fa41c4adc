/*
 * Fills this RectTransform's world rectangle with prefab instances laid on a square grid. The
 * generate coroutine registers with SubGenerationProgressStatus and waits one frame more than its
 * priority. It then derives a cell size from the prefab sizes and centres the grid inside the
 * padding. It repeatedly picks a random free cell and tries prefabs in shuffled order, placing the
 * first one whose covered cells are free and whose overlap boxes hit no blocking collider. It
 * stops when no cells remain or every remaining cell has tried every prefab. Editor buttons rerun
 * placement with a time-based seed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MapGeneration
{
    public class GridPlacementGenerator : MonoBehaviour, ISubSectionGenerator
    {
        [SerializeField]
        private float gapWidth;

        /// <summary>
        /// Not serialized; Start or Place copies it from the coordinator before generate runs.
        /// </summary>
        private LayerMask layerMask;

        /// <summary>
        /// When set, each run picks one random prefab from the list and uses only that one.
        /// </summary>
        [SerializeField]
        private bool onePrefabOnly;

        /// <summary>
        /// When non-empty, overlap hits are filtered down to this set, so other colliders no longer
        /// block placement.
        /// </summary>
        [SerializeField]
        private Collider2D[] onlyCollidersToBeCheckedAgainst;

        [SerializeField]
        private float padding;

        [SerializeField]
        private List<GameObject> prefabList;

        [SerializeField]
        private int priority;

        /// <summary>
        /// True makes a cell as large as the largest side of any prefab; false makes it as small as
        /// the smallest side.
        /// </summary>
        [SerializeField]
        private bool takeMaxDimension;
        [SerializeField]
        private bool encapsulateSubObjects = true;

        public void StartDecoration()
        {
            StartCoroutine(generate());
        }

        [Button]
        private void Place()
        {
            layerMask = GameObjectSingleton<MapGenerationCoordinator>.Instance.PlacementLayerMask;
            // Seeds from the current tick count modulo int.MaxValue, so each button press gives a
            // different layout.
            MapGeneratorRandomInstance.InitState((int)(DateTime.UtcNow.Ticks % int.MaxValue));
            StartDecoration();
        }

        /// <summary>
        /// Copies the children into a list first, so destroying them does not disturb the
        /// iteration. DestroyImmediate is used because this runs from an editor button.
        /// </summary>
        [Button]
        private void DeleteAllChildren()
        {
            ((IEnumerable)transform).Cast<Transform>().ToList().ForEach(o => DestroyImmediate(o.gameObject));
        }

        [Button]
        private void PlaceWithDeletion()
        {
            DeleteAllChildren();
            Place();
        }

        private void Start()
        {
            layerMask = GameObjectSingleton<MapGenerationCoordinator>.Instance.PlacementLayerMask;
            StartDecoration();
        }
        /// <summary>
        /// Unregisters both here and in OnDestroy, as well as at the end of generate, so the
        /// progress status is not left holding a generator that stopped.
        /// </summary>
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
            List<GameObject> prefabList = new List<GameObject>();
            if (onePrefabOnly)
            {
                prefabList.Add(this.prefabList[MapGeneratorRandomInstance.Next(0, this.prefabList.Count)]);
            }
            else
            {
                prefabList.AddRange(this.prefabList);
            }

            // Registration happens before the frame wait, so the generator counts as in progress
            // while it waits.
            SubGenerationProgressStatus.Register(this);
            // Waits priority + 1 frames: priority 0 waits one frame and priority 2 waits three, so
            // a higher value starts later.
            for (int prioriyIndex = 0; prioriyIndex < priority + 1; prioriyIndex++)
            {
                yield return null;
            }

            Rect worldRect = ((RectTransform)transform).GetWorldRect();

            // Every prefab root must have a RectTransform, or the cast throws.
            IEnumerable<Vector3> prefabSize = prefabList.Select(p => (RectTransform)p.transform)
                                                        .Select(r => r.GetWorldBounds().size);

            float maxLength = takeMaxDimension ? prefabSize.Max(s => Mathf.Max(s.x, s.y)) : prefabSize.Min(s => Mathf.Min(s.x, s.y));

            // Number of cells, counting one gap after each cell. For example, a width of 10, gap 1
            // and cell 2 give (10 + 1) / (2 + 1) = 3 cells, which span 3 × 2 + 2 × 1 = 8.
            int xBlocks = (int)((worldRect.width + gapWidth) / (maxLength + gapWidth));
            int yBlocks = (int)((worldRect.height + gapWidth) / (maxLength + gapWidth));

            float leftoverWidth = -1;
            float leftoverHeight = -1;

            // The loops below always decrement once, so this increment restores the computed count
            // before the first margin is measured.
            xBlocks++;
            yBlocks++;

            // Drops columns until each side margin reaches the padding. Continuing the example, 3
            // cells leave (11 − 9) / 2 = 1. With padding 1.5, the count drops to 2, leaving (11 −
            // 6) / 2 = 2.5. The counts stop at 0.
            while (leftoverWidth < padding)
            {
                xBlocks--;
                leftoverWidth = (worldRect.width + gapWidth - (xBlocks * (maxLength + gapWidth))) / 2;
                if (xBlocks <= 0)
                {
                    break;
                }
            }

            while (leftoverHeight < padding && yBlocks > 0)
            {
                yBlocks--;
                leftoverHeight = (worldRect.height + gapWidth - (yBlocks * (maxLength + gapWidth))) / 2;
            }

            List<GridBlock> availableBlocks = new List<GridBlock>();
            // Adds one GridBlock per cell, with integer coordinates stored in a Vector2.
            Enumerable.Range(0, xBlocks).ToList().ForEach(x =>
            {
                Enumerable.Range(0, yBlocks).ToList().ForEach(y =>
                {
                    availableBlocks.Add(new GridBlock(new Vector2(x, y)));
                });
            });

            // Stops when every cell is used, or when each remaining cell has already rejected
            // every prefab in the list.
            while (availableBlocks.Count > 0 && !availableBlocks.All(b => prefabList.All(p => b.triedPrefabs.Contains(p))))
            {
                // GridBlock is a struct, but triedPrefabs is a reference to a shared HashSet.
                // Adding to this copy's set therefore also updates the entry in the list.
                GridBlock currentBlock = availableBlocks[MapGeneratorRandomInstance.Next(0, availableBlocks.Count)];

                prefabList.MapRelatedShuffle();
                // Reshuffled on every attempt, and prefabs this cell already rejected are skipped.
                foreach (GameObject prefab in prefabList.Where(p => !currentBlock.triedPrefabs.Contains(p)))
                {
                    RectTransform[] subSections = prefab.GetComponentsInChildren<RectTransform>();
                    // Bounds start from the first RectTransform found and, when encapsulating,
                    // grow to include every child's world corners.
                    Bounds unrotatedBounds = subSections[0].GetWorldBounds();
                    if (encapsulateSubObjects)
                    {
                        foreach (RectTransform subSection in subSections)
                        {
                            unrotatedBounds.Encapsulate(subSection.GetWorldBounds().min);
                            unrotatedBounds.Encapsulate(subSection.GetWorldBounds().max);
                        }
                    }

                    // Cells needed per axis. The ratio is floored to one decimal and then rounded
                    // up, so an overshoot below a tenth of a cell is ignored. For example, a size
                    // of 4.2 gives 5.2 / 3 = 1.73, which becomes 1.7 and then 2. A size of 2.05
                    // gives 1.016, which becomes 1.0 and then 1.
                    int blockSize = Mathf.CeilToInt(Mathf.Floor((unrotatedBounds.size.x + gapWidth) / (maxLength + gapWidth) * 10) / 10);
                    int blockSize2 = Mathf.CeilToInt(Mathf.Floor((unrotatedBounds.size.y + gapWidth) / (maxLength + gapWidth) * 10) / 10);

                    // First checks that the covered cells stay inside the grid.
                    bool fits = (currentBlock.gridPosition.x + blockSize <= xBlocks) &&
                                (currentBlock.gridPosition.y + blockSize2 <= yBlocks);

                    // Bottom-left world corner of the chosen cell, offset by the centring margins.
                    Vector2 currentPos = worldRect.position + new Vector2(leftoverWidth + (currentBlock.gridPosition.x * (maxLength + gapWidth)),
                                                                leftoverHeight + (currentBlock.gridPosition.y * (maxLength + gapWidth)));

                    if (fits)
                    {
                        for (int spaceY = 0; spaceY < blockSize2; spaceY++)
                        {
                            for (int spaceX = 0; spaceX < blockSize; spaceX++)
                            {
                                // Every covered cell must still be free; cells taken by earlier
                                // placements are no longer in availableBlocks.
                                if (!availableBlocks.Any(b => b.gridPosition.Equals(currentBlock.gridPosition + new Vector2(spaceX, spaceY))))
                                {
                                    fits = false;
                                    break;
                                }

                                // Tests a box centred on each covered cell at 90% of the cell
                                // size, so colliders that only touch the cell's edges are less
                                // likely to block it.
                                Collider2D[] colliders =
                                    Physics2D.OverlapBoxAll(currentPos + new Vector2(maxLength / 2 + spaceX * (maxLength + gapWidth),
                                                            maxLength / 2 + spaceY * (maxLength + gapWidth)),
                                                            maxLength * 0.9f * Vector2.one, 0, (int)layerMask);

                                // The collider of this object or a parent is ignored, so the
                                // section's own collider does not block placement.
                                Collider2D parentCollider = GetComponentInParent<Collider2D>();
                                if (onlyCollidersToBeCheckedAgainst.Length != 0)
                                {
                                    colliders = colliders.Intersect(onlyCollidersToBeCheckedAgainst).ToArray();
                                }

                                // The null check skips entries that Unity reports as null, such as
                                // destroyed colliders.
                                if (colliders.Length != 0 && colliders.Any(c => c != null && c != parentCollider))
                                {
                                    fits = false;
                                    break;
                                }
                            }
                        }
                    }

                    if (fits)
                    {
                        Bounds scaledUnrotatedBounds = unrotatedBounds;
                        // Centres the prefab within its covered span, which is blockSize × (cell +
                        // gap) − gap. The span is this wide because no gap follows the last cell.
                        float toAddX = (blockSize * (maxLength + gapWidth) - gapWidth - scaledUnrotatedBounds.size.x) / 2;
                        float toAddY = (blockSize2 * (maxLength + gapWidth) - gapWidth - scaledUnrotatedBounds.size.y) / 2;

                        Vector2 bottomLeftCornerToPivot = subSections[0].GetTranslationToBottomLeftPivot();
                        // Absolute values turn the pivot offset into a shift from the bottom-left
                        // corner to the pivot, so the corner lands at the computed position.
                        bottomLeftCornerToPivot = new Vector2(Mathf.Abs(bottomLeftCornerToPivot.x), Mathf.Abs(bottomLeftCornerToPivot.y));
                        Instantiate(prefab, currentPos + new Vector2(toAddX, toAddY) + bottomLeftCornerToPivot,
                            prefab.transform.rotation).transform.SetParent(transform);

                        // Marks every covered cell as used by removing it from the free list.
                        for (int i = (int)currentBlock.gridPosition.x; i < (int)currentBlock.gridPosition.x + blockSize; i++)
                        {
                            for (int j = (int)currentBlock.gridPosition.y; j < (int)currentBlock.gridPosition.y + blockSize2; j++)
                            {
                                foreach (GridBlock block in
                                    availableBlocks.Where(b => b.gridPosition == new Vector2(i, j)).ToArray())
                                {
                                    availableBlocks.Remove(block);
                                }
                            }
                        }

                        // Pushes the new transform to the physics engine, so the next overlap
                        // query sees the placed colliders.
                        Physics2D.SyncTransforms();
                        // Stops trying prefabs for this cell; the outer loop then picks a new
                        // random cell.
                        break;
                    }
                    // Records the failure, so later picks of this cell skip this prefab.
                    currentBlock.triedPrefabs.Add(prefab);
                }
            }

            SubGenerationProgressStatus.Unregister(this);
        }

        /// <summary>
        /// Struct holding a cell's grid coordinates and the set of prefabs that failed there.
        /// </summary>
        private struct GridBlock
        {
            public Vector2 gridPosition;

            public readonly HashSet<GameObject> triedPrefabs;

            public GridBlock(Vector2 pos)
            {
                gridPosition = pos;
                triedPrefabs = new HashSet<GameObject>();
            }
        }
    }
}
