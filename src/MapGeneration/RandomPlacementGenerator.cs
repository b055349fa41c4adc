/*
 * Scatters random copies of prefabs inside this object's rect without letting them overlap. Each
 * enable, or an editor button, starts the generate coroutine, which registers with
 * SubGenerationProgressStatus, waits priority + 1 frames and picks a spawn count, optionally
 * scaled. For each spawn it tries up to maxPlacementTries random positions until the construction
 * collider touches nothing on the placement layers. Copies that find no free spot are destroyed.
 * Unregistering at the end, or on disable or destroy, is what allows the coordinator's
 * GenerationCompleted to fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace MapGeneration
{
    public class RandomPlacementGenerator : MonoBehaviour, ISubSectionGenerator, ISpawnNumberScalable
    {
        [SerializeField] private GameObject[] prefabList;
        [SerializeField] private float topPadding;
        [SerializeField] private float bottomPadding;
        [SerializeField] private int minNumberOfSpawns;
        [SerializeField] private int maxNumberOfSpawns;

        [Tooltip("Only works in actual map generation")]
        [SerializeField] private bool scaleSpawnNumber;
        [ShowIf("scaleSpawnNumber")]
        [SerializeField] private float scaleAdjustmentMultiple = 1;
        
        [SerializeField] private int maxPlacementTries;
        [SerializeField] private int priority;
        [SerializeField] private bool ResetLocalScale;
        [SerializeField] private bool ClearAllOnDisable;

        public event Action OnFinishedSpawning;

        public int MinNumberOfSpawns { get => minNumberOfSpawns; set => minNumberOfSpawns = value; }
        public int MaxNumberOfSpawns { get => maxNumberOfSpawns; set => maxNumberOfSpawns = value; }
        public float SpawnNumberScale { get; set; }

        
        /// <summary>
        /// Limits overlap queries to the coordinator's placement layers; it is rebuilt before each
        /// run.
        /// </summary>
        private ContactFilter2D filter;

        /// <summary>
        /// Reseeds the shared generator from the clock first. Each press therefore gives a new
        /// layout, and the sequence that other generators draw from changes too.
        /// </summary>
        [Button]
        private void Place()
        {
            var date = DateTime.UtcNow;
            MapGeneratorRandomInstance.InitState((int) (date.Ticks % int.MaxValue));

            filter = new ContactFilter2D()
            {
                layerMask = MapGenerationCoordinator.Instance.PlacementLayerMask,
                useLayerMask = true
            };
            StartDecoration();
        }


        [Button]
        void DeleteAllChildren()
        {
            transform.Cast<Transform>().ToList().ForEach(o =>
            {
                DestroyImmediate(o.gameObject);
            });
        }
        
        [Button]
        void PlaceWithDeletion()
        {
            DeleteAllChildren();
            Place();
        }


        private void OnEnable()
        {
            filter = new ContactFilter2D()
            {
                layerMask = MapGenerationCoordinator.Instance.PlacementLayerMask,
                useLayerMask = true
            };
            StartDecoration();
        }


        /// <summary>
        /// Unregister ignores an instance that is not registered. After a run has finished, this
        /// call and the one in OnDestroy therefore fire nothing.
        /// </summary>
        private void OnDisable()
        {
            SubGenerationProgressStatus.Unregister(this);
            if(ClearAllOnDisable)
                DeleteAllChildren();
        }

        private void OnDestroy()
        {
            SubGenerationProgressStatus.Unregister(this);
        }

        public void StartDecoration()
        {
            StartCoroutine(generate());
        }

        IEnumerator generate()
        {
            SubGenerationProgressStatus.Register(this);
            // Waits priority + 1 frames: priority 0 waits one frame and priority 2 waits three.
            // Higher values place later and see what lower values already placed.
            for (var i = 0; i < priority + 1; i++)
                yield return null;

            var from = minNumberOfSpawns;
            var to = maxNumberOfSpawns;
            // Each bound is truncated after scaling. For example, min 4, max 7, scale 1.5 and
            // multiple 1 give from 6 and to 10, since 10.5 is cut down.
            if (scaleSpawnNumber)
            {
                from = (int)(from * SpawnNumberScale * scaleAdjustmentMultiple);
                to = (int)(to * SpawnNumberScale * scaleAdjustmentMultiple);
            }
            
            var spawnRect = GetComponent<RectTransform>().GetWorldRect();

            for (var count = MapGeneratorRandomInstance.Next(from, to + 1); count > 0; count--)
            {
                var prefabIndex = MapGeneratorRandomInstance.Next(0, prefabList.Length);
                var prefab = prefabList[prefabIndex];
                
                // A null slot still uses up one of the count.
                if (prefab == null) continue;
                
                var prefabSize = ((RectTransform)prefab.transform).GetWorldBounds();
                // A prefab at least as wide or tall as the rect is skipped, since no position
                // range would remain for it.
                if (prefabSize.size.x >= spawnRect.width || prefabSize.size.y >= spawnRect.height) continue;

                
                var newObject = Instantiate(prefab, Vector2.zero, prefab.transform.rotation);
                var newTransform = (RectTransform)newObject.transform;
                var colliders = newObject.GetComponentsInChildren<Collider2D>();
                var normalCollider = colliders.Length > 0 ? colliders[0] : null;

                
                // A child collider with the construction collider name is preferred for the
                // overlap test; otherwise the first collider found is used. With no collider at
                // all, the loop is skipped, overlap stays 1 and the copy is destroyed.
                var constructionCollider = colliders.FirstOrDefault(c => c.name == GenerationUtil.constructionColliderName) ??
                                           normalCollider;

                //Erst kopieren, dann platzieren

                var overlap = 1;
                var targetPos = Vector2.zero;
                if (constructionCollider != null)
                {
                    for (var i = maxPlacementTries; i > 0 && overlap > 0; i--)
                    {
                        // Offsets are drawn as integers in units of 1/10000 and divided back. For
                        // example, rect width 3 and prefab width 1 give x in 0..20000, which is 0
                        // to 2. y starts at bottomPadding and stops short of topPadding plus the
                        // prefab height.
                        targetPos = new Vector2(
                            MapGeneratorRandomInstance.Next(0,
                                (int) ((spawnRect.width - prefabSize.size.x) * 10000f)),
                            MapGeneratorRandomInstance.Next((int)(bottomPadding*10000f),
                                (int) ((spawnRect.height - prefabSize.size.y - topPadding) * 10000f))) / 10000f;

                        // The bottom-left pivot shift means targetPos positions the prefab's
                        // bottom-left corner relative to the rect's corner.
                        newTransform.position = spawnRect.position + targetPos + newTransform.GetTranslationToBottomLeftPivot();
                        // Pushes the moved transform into the physics scene, so the overlap query
                        // sees the new collider position.
                        Physics2D.SyncTransforms();
                        var collidersInRange = new List<Collider2D>();
                        constructionCollider.OverlapCollider(filter, collidersInRange);
                        // Hits on the copy's own colliders, and destroyed entries, are not
                        // counted.
                        overlap = collidersInRange.Count(c => 
                            c != null 
                            && !colliders.Contains(c));
                    }
                }




                // Parented only after the tries, since placement was done in world space.
                newTransform.SetParent(transform);
                if (ResetLocalScale)
                    newTransform.localScale = Vector3.one;
                if (overlap > 0)
                {
                    DestroyImmediate(newObject);
                }
            }
            
            OnFinishedSpawning?.Invoke();
            SubGenerationProgressStatus.Unregister(this);
        }

       
    }
}
