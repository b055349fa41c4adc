/*
 * Lets a prefab piece test whether it can fill a rectangle and then fit itself into one.
 * SupportsRect checks upright (0/180) and sideways (90/270) orientations against minimum size,
 * optional maximum scale and aspect-ratio tolerance, and stores the rotations that pass in
 * possibleRotations. FitInSection reruns that check, applies a random passing rotation, resizes
 * and rescales the children, positions the piece, scales spawn counts by the area change and then
 * removes this component, so a piece is fitted once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MapGeneration
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(ScaleToSpriteSizeAdjustment))]
    public class CompositePrefab : MonoBehaviour
    {
        private enum Rotation
        {
            zero = 0,
            ninety = 90,
            oneEighty = 180,
            twoSeventy = 270
        }

        /// <summary>
        /// Rotation values are the z angles in degrees that FitInSection adds.
        /// </summary>
        [SerializeField] private List<Rotation> allowedRotations = new List<Rotation>{Rotation.zero};

        [SerializeField] private bool isFilling = false;
        /// <summary>
        /// A negative tolerance disables the aspect-ratio check; a maximum scale below 1 disables
        /// that scale limit.
        /// </summary>
        [SerializeField] private float aspectRatioTolerance = -1;
        [SerializeField] private int maxUses = -1;
        [SerializeField] private bool repeatableInLine = true;
        [SerializeField] private float maximumHeightScale;
        [SerializeField] private float maximumWidthScale;
        public int MaxUses => maxUses;
        public bool IsFilling => isFilling;
        public bool RepeatableInLine => repeatableInLine;
        public float MaximumWidthScale => maximumWidthScale;
        public float MaximumHeightScale => maximumHeightScale;

        private List<Rotation> possibleRotations;
        private RectTransform trans;

        /// <summary>
        /// determines if this prefab can fit the rectangle
        /// </summary>
        /// <returns>true when the prefab can fulfill the rect</returns>
        public bool SupportsRect(Rect rect)
        {
            // Resolves the RectTransform here as well, so the method works before Start has run.
            if(trans == null)
                trans = (RectTransform)transform;

            Vector2 size = trans.GetWorldBounds().size;
            float particlesAspectRatio = size.x / size.y;
            float rectAspectRatio = rect.width / rect.height;

            // Rebuilt on every call; FitInSection relies on the rotations left by its own call.
            possibleRotations = new List<Rotation>();

            //make sure we're always allowing the default-rotation
            if(allowedRotations.Count == 0)
                allowedRotations.Add(Rotation.zero);
            
            var suitsNormal = false;
            Rotation[] normal = {Rotation.zero, Rotation.oneEighty};


            if (allowedRotations.Intersect(normal).Any())
            {
                // The rect must be at least the prefab's size, because pieces only grow.
                var greaterEqThanRect = rect.width >= size.x && rect.height >= size.y;
                var hasMaxScale = (MaximumWidthScale < 1 || rect.width <= size.x * MaximumWidthScale) &&
                                  (MaximumHeightScale < 1 || rect.height <= size.y * MaximumHeightScale);
                // Example: a 2x1 prefab (ratio 2) with tolerance 0.1 accepts rect ratios from 1.8
                // to 2.2.
                var ratioWithinTolerance = aspectRatioTolerance < 0 ||
                                           (rectAspectRatio >= particlesAspectRatio * (1 - aspectRatioTolerance) &&
                                            rectAspectRatio <= particlesAspectRatio * (1 + aspectRatioTolerance));
                if (greaterEqThanRect && hasMaxScale && ratioWithinTolerance)
                {
                    suitsNormal = true;
                    possibleRotations.AddRange(allowedRotations.Intersect(normal));
                }
            }

            var suitsSideways = false;
            Rotation[] sideways = {Rotation.ninety, Rotation.twoSeventy};
            if (allowedRotations.Intersect(sideways).Any())
            {
                // Sideways, width and height swap, so the rect is compared with the transposed
                // size and the ratio with 1 / ratio (0.45 to 0.55 in the example above).
                var greaterEqThanRect = rect.width >= size.y && rect.height >= size.x;
                var hasMaxScale = (MaximumWidthScale < 1 || rect.width <= size.y * MaximumWidthScale) &&
                                  (MaximumHeightScale < 1 || rect.height <= size.x * MaximumHeightScale);
                var ratioWithinTolerance = aspectRatioTolerance < 0 ||
                                           (rectAspectRatio >= 1/particlesAspectRatio * (1 - aspectRatioTolerance) &&
                                            rectAspectRatio <= 1/particlesAspectRatio * (1 + aspectRatioTolerance));
                if (greaterEqThanRect && hasMaxScale && ratioWithinTolerance)
                {
                    suitsSideways = true;
                    possibleRotations.AddRange(allowedRotations.Intersect(sideways));
                }
            }

            return suitsNormal || suitsSideways;
        }

        public void FitInSection(Rect section)
        {
            SupportsRect(section);

            // Falls back to 0 degrees when no rotation passed.
            int rotation = possibleRotations.Count > 0 ? (int) possibleRotations[MapGeneratorRandomInstance.Next(0, possibleRotations.Count)] : 0;
            // The angle is added to the current rotation rather than replacing it.
            trans.localEulerAngles += new Vector3(0, 0, rotation);

            // Measured after rotating but before resizing, so the area ratio compares like
            // orientations.
            Vector2 sizeOld = trans.GetWorldBounds().size;
            var areaOld = sizeOld.x * sizeOld.y;
            trans.SetSize(section.size);
            GetComponent<ScaleToSpriteSizeAdjustment>().RescaleAllChildren();

            Vector2 vectorToAlign = Vector2.zero;

            // Each angle uses the corner that a counterclockwise turn by that angle brings to the
            // lower left: top-left for 90, top-right for 180, bottom-right for 270.
            switch (rotation)
            {
                case 0:
                    vectorToAlign = trans.GetTranslationToBottomLeftPivot();
                    break;
                case 90:
                    vectorToAlign = trans.GetTranslationToTopLeftPivot();
                    break;
                case 180:
                    vectorToAlign = trans.GetTranslationToSpecificPivot(new Vector2(1, 1));
                    break;
                case 270:
                    vectorToAlign = trans.GetTranslationToSpecificPivot(new Vector2(1, 0));
                    break;
            }

            trans.localPosition = section.position + vectorToAlign;

            var sizeNew = trans.GetWorldBounds().size;
            var areaNew = sizeNew.x * sizeNew.y;
            // Example: growing from 1x1 to 2x3 gives a factor of 6 for every spawn-number-scalable
            // child.
            float spawnFactor = areaNew / areaOld;

            ISpawnNumberScalable[] scalables = GetComponentsInChildren<ISpawnNumberScalable>();
            foreach (var scalable in scalables)
            {
                scalable.SpawnNumberScale = spawnFactor;
            }

            // Removes only this component; the fitted object stays.
            Destroy(this);
        }

        private void Start()
        {
            trans = (RectTransform) transform;
        }
    }
}
