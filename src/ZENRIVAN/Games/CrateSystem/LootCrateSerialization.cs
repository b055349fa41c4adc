/*
 * Converts loot crate instances to and from JSON through Unity's JsonUtility. Each crate is stored
 * as its type id, open start time and payload inside a list container. On load, ids are mapped
 * back to types through the injected LootCrateTypeLookup. Entries whose id no longer resolves are
 * dropped without error, so loading can return fewer crates than were saved.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZENRIVAN.Games.CrateSystem
{
    public class LootCrateSerialization
    {
        private readonly LootCrateTypeLookup typeLookup;

        public LootCrateSerialization(LootCrateTypeLookup lookup)
        {
            typeLookup = lookup;
        }

        public string SerializeToJson(IEnumerable<LootCrateInstance> lootCrates)
        {
            var container = new LootCrateSerializationContainer();
            foreach (var crate in lootCrates)
            {
                // The crate's type id is saved instead of the type object, so DeserializeFromJson
                // can rebuild the reference later.
                container.LootCrates.Add(new LootCrateTypeDTO(crate.CrateType.UniqueId,crate.StartOpenTime,crate.CustomPayload));
            }
            return JsonUtility.ToJson(container);
        }

        public LootCrateInstance[] DeserializeFromJson(string json)
        {
            var container = JsonUtility.FromJson<LootCrateSerializationContainer>(json);

            var result = new List<LootCrateInstance>();

            // A null container or null list yields an empty array instead of an exception.
            if (container != null && container.LootCrates != null)
            {
                foreach (var entry in container.LootCrates)
                {
                    var crateType = typeLookup.CrateTypeForID(entry.crateTypeId);
                    if (crateType != null)
                    {
                        result.Add(new LootCrateInstance(crateType, entry.startOpenTime, entry.payload));
                    }
                }
            }

            return result.ToArray();
        }
    }

    [System.Serializable]
    public class LootCrateSerializationContainer
    {
        /// <summary>
        /// Initialized here so SerializeToJson can add entries without a null check.
        /// </summary>
        public List<LootCrateTypeDTO> LootCrates = new List<LootCrateTypeDTO>();
    }
}
