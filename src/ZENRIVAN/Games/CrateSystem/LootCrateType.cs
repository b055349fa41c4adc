/*
 * Defines one kind of loot crate as an asset: its id, open duration, world sprite, style, crowbar
 * flag and the weighted reward bundles it can award. DrawBundle expands the weights into a
 * repeated list and picks one entry uniformly at random. LootCrateTypeDTO is the flat record that
 * LootCrateSerialization writes for each crate instance, with the crate type referenced only by
 * id.
 */
using System.Linq;
using UnityEngine;

namespace ZENRIVAN.Games.CrateSystem
{
    [CreateAssetMenu(menuName = "RA/Loot Crate Type")]
    [System.Serializable]
    public class LootCrateType : ScriptableObject, IWorldSpaceCrateType, ILootCrateType
    {
        [SerializeField]
        private LootCrateInstanceRepresentation _crateUiInstanceOverride;

        [SerializeField]
        private bool onlyMobile;

        [SerializeField]
        private bool onlyStandalone;

        [SerializeField]
        private ScriptableDuration openDuration;

        /// <summary>
        /// In seconds
        /// </summary>
        public long OpenDurationInSeconds => openDuration.DurationInSeconds;

        [SerializeField]
        private WeightedRewardBundleDefinition[] possibleRewardCombinations;

        [SerializeField]
        private LootCrateStyleDefinition styleDefinition;

        [SerializeField]
        private string typeName;

        [SerializeField]
        private string uniqueId;
        /// <summary>
        /// This id is written into saved crate records and matched on load. If it is changed, saved
        /// crates of this type are dropped when loaded.
        /// </summary>
        public string UniqueId => uniqueId;

        public RewardBundle DrawBundle(string additionalPayload)
        {
            // Weights 2 and 1 for bundles A and B produce [A, A, B], so A is drawn two times in
            // three.
            var drawList = possibleRewardCombinations.SelectMany(r => Enumerable.Repeat(r.BundleDefinition,r.Weight)).ToArray();
            // Random.Range with int arguments excludes the maximum, so the index stays within 0 to
            // Length - 1.
            return RewardBundle.CreateFromDefintion(drawList[Random.Range(0,drawList.Length)]);
        }

        [SerializeField]
        private Sprite worldSpaceSprite;
        public Sprite WorldSpaceSprite => worldSpaceSprite;

        public LootCrateStyleDefinition StyleDefinition => styleDefinition;


        [SerializeField]
        private bool _crowbarOpenable = true;

        public bool CrowbarOpenable => _crowbarOpenable;
        public LootCrateInstanceRepresentation CrateUIInstanceOverride => _crateUiInstanceOverride;
        /// <summary>
        /// False only for crates marked mobile-only. LootCrateProgression hides crates for which
        /// this is false.
        /// </summary>
        public bool AvailableOnPlatform => !onlyMobile;

        [System.Serializable]
        public struct WeightedRewardBundleDefinition
        {
            public RewardBundleDefinition BundleDefinition;
            public int Weight;
        }
    }

    [System.Serializable]
    public class LootCrateTypeDTO
    {
        /// <summary>
        /// The field names become the JSON keys, so renaming them stops existing saves from being
        /// read.
        /// </summary>
        public string crateTypeId;
        public long startOpenTime;
        public string payload;

        public LootCrateTypeDTO(string crateTypeId, long startOpenTime, string payload)
        {
            this.crateTypeId = crateTypeId;
            this.startOpenTime = startOpenTime;
            this.payload = payload;
        }
    }
}
