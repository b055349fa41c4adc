/*
 * Holds the crate types and the wave schedule that decide which loot crates can drop, and acts as
 * a resolver for LootCrateTypeLookup. AvailableCrateTypes builds a weighted pool for the current
 * wave. ResponsibleFor and CrateTypeForId only accept crates available on this platform.
 */
using System.Linq;
using UnityEngine;

namespace ZENRIVAN.Games.CrateSystem
{
    [CreateAssetMenu(menuName = "RA/Loot Crate Progression")]
    public class LootCrateProgression : ScriptableObject, ILootCrateTypeResolver
    {
        [SerializeField]
        [HideInInspector]
        private LootCrateType[] allCrateTypes;

        [SerializeField]
        private float dropChance;

        public float DropChance => dropChance;

        [SerializeField]
        private WaveProgressionDefinition[] progressionDefinition;

        public bool ResponsibleFor(string id)
        {
            var crateType = CrateTypeForId(id);
            return crateType != null && crateType.AvailableOnPlatform;
        }

        public ILootCrateType CrateTypeForId(string id)
        {
            return allCrateTypes.FirstOrDefault(c => c.AvailableOnPlatform && c.UniqueId == id);
        }

        public LootCrateType[] AvailableCrateTypes(int currentWave)
        {
            // Keeps only the definition with the highest StartWave not above currentWave. For
            // example, starts 1, 5 and 10 at wave 7 pick 5. Before the first start wave the result
            // is empty.
            var definition = progressionDefinition.Where(w => w.StartWave <= currentWave).OrderByDescending(w => w.StartWave).Take(1);
            // Each crate is repeated weight times, so weights 3 and 1 give a four-entry array with
            // a 3:1 draw ratio. A weight of zero leaves the crate out.
            return definition.SelectMany(w => w.AvailableCrates.SelectMany(c => Enumerable.Repeat(c.CrateType, c.weight))).ToArray();
        }

        [System.Serializable]
        public struct WaveProgressionDefinition
        {
            public int StartWave;
            public WeightedCrate[] AvailableCrates;
        }

        [System.Serializable]
        public struct WeightedCrate
        {
            public LootCrateType CrateType;
            public int weight;
        }
    }
}
