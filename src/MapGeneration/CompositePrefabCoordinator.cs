/*
 * Picks one composite prefab for the section this component sits on, places it inside a padded
 * sub-rectangle, and then removes this component. A static dictionary, shared by every instance,
 * counts the uses left for each prefab. Initialize must run before any Start, or that dictionary
 * is null. Candidates are expanded by weight and shuffled, and the first one whose SupportsRect
 * accepts the sub-rectangle is chosen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MapGeneration
{
    public class CompositePrefabCoordinator : MonoBehaviour
    {
        [SerializeField]
        private WeightedPrefab[] prefabList;

        /// <summary>
        /// Keyed by prefab asset, and filled lazily from MaxUses the first time a prefab is chosen.
        /// A value of 0 blocks further placement, and negative values are never decremented, so
        /// they allow unlimited uses.
        /// </summary>
        private static Dictionary<GameObject, int> prefabUsesLeft;

        public static void Initialize()
        {
            prefabUsesLeft = new Dictionary<GameObject, int>();
        }

        private void Start()
        {
            int usesLeft;
            RectTransform rectTransform = (RectTransform)transform;
            Bounds mapSection = rectTransform.GetWorldBounds();

            // The rectangle's origin is the section's world minimum converted into this
            // transform's local space.
            Rect normalizedRectOfSection =
                new Rect(
                    transform.InverseTransformPoint(mapSection.min),
                    mapSection.size);

            // Shrinks the rectangle by three map units on every side. For example, 3 × 2.56 =
            // 7.68, so a 20-unit-wide section leaves 20 − 15.36 = 4.64.
            float padding = 3 * GenerationUtil.MapUnitsToUnityUnits;
            Rect subSection =
                new Rect(
                    normalizedRectOfSection.min.x + padding,
                    normalizedRectOfSection.min.y + padding,
                    normalizedRectOfSection.width - 2 * padding,
                    normalizedRectOfSection.height - 2 * padding);

            // Weight decides how many copies of a prefab go into the pool: weight 3 adds three
            // entries, and weight 0 adds none, so heavier prefabs are more likely to come first
            // after the shuffle.
            List<GameObject> prefabList = this.prefabList.SelectMany(p => Enumerable.Repeat(p.prefab, p.weight)).ToList();
            prefabList.MapRelatedShuffle();

            // Yields null when no candidate supports the sub-rectangle, and then nothing is
            // placed.
            GameObject selectedPrefab =
                prefabList.FirstOrDefault(p => p.GetComponent<CompositePrefab>().SupportsRect(subSection));

            if (selectedPrefab != null)
            {
                if (!prefabUsesLeft.ContainsKey(selectedPrefab))
                {
                    prefabUsesLeft.Add(selectedPrefab, selectedPrefab.GetComponent<CompositePrefab>().MaxUses);
                }

                // After the insertion above, the lookup always succeeds. Only a count of exactly 0
                // stops placement.
                if (prefabUsesLeft.TryGetValue(selectedPrefab, out usesLeft) && usesLeft != 0)
                {
                    CompositePrefab newPrefab = Instantiate(selectedPrefab, rectTransform).GetComponent<CompositePrefab>();
                    newPrefab.FitInSection(subSection);
                    // A filling prefab covers the whole section, so the section's own sprite is
                    // removed.
                    if (newPrefab.IsFilling)
                    {
                        Destroy(GetComponent<SpriteRenderer>());
                    }
                    if (usesLeft > 0)
                        prefabUsesLeft[selectedPrefab] = --usesLeft;
                }
            }


            // Destroys only this component, not the section's GameObject, so the selection runs
            // once.
            Destroy(this);
        }
    }
}
