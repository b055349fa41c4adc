/*
 * Holds the player's loot crates as a ScriptableObject and persists them as JSON in the encrypted
 * save file. Serialization is created lazily on first Load or Save, resolving crate types through
 * crateProgression. Each added crate's StateChanged is wired to Save, so every unlock-time or
 * opened change rewrites the whole collection. CrateAdded and CrateRemoved let UI follow the set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENRIVAN.SaveX;
using UnityEngine;

namespace ZENRIVAN.Games.CrateSystem
{
    [CreateAssetMenu(menuName = "RA/LootCrateManager")]
    public class LootCrateManager : ScriptableObject
    {
        private const string saveKey = "lootcrates";
        [SerializeField]
        private LootCrateProgression crateProgression;

        /// <summary>
        /// The set compares by reference, since LootCrateInstance does not override equality. Two
        /// instances with equal data can both be held.
        /// </summary>
        private readonly HashSet<LootCrateInstance> lootCrates = new HashSet<LootCrateInstance>();

        private LootCrateSerialization crateSerialization;

        public IEnumerable<LootCrateInstance> LootCrates
        {
            // Crates whose type is unavailable on this platform stay in memory but are hidden and
            // left out of Save.
            get { return lootCrates.Where(l =>  l.CrateType.AvailableOnPlatform); }
        }

        public event Action<LootCrateInstance> CrateAdded;
        public event Action<LootCrateInstance> CrateRemoved;
        
        private void setupSerialization()
        {
            if (crateSerialization != null)
            {
                return;
            }

            var resolver = new LootCrateTypeLookup(new ILootCrateTypeResolver[] {crateProgression});
            crateSerialization = new LootCrateSerialization(resolver);
        }

        /// <summary>
        /// Duplicates are ignored. With persist set, Save runs before the state handler is
        /// attached, and the new crate is already included.
        /// </summary>
        public void AddCrate(LootCrateInstance instance, bool persist = false)
        {
            if (lootCrates.Contains(instance))
                return;
            
            lootCrates.Add(instance);
            if (persist)
            {
                Save();
            }

            instance.StateChanged += InstanceStateChanged;
            
            if (CrateAdded != null)
                CrateAdded(instance);
        }

        private void InstanceStateChanged(LootCrateInstance lootCrateInstance)
        {
            Save();
        }

        /// <summary>
        /// Removes the crate, saves, then raises CrateRemoved.
        /// </summary>
        public void RemoveCrate(LootCrateInstance instance)
        {
            instance.StateChanged -= InstanceStateChanged;
            
            lootCrates.Remove(instance);
            Save();
           
            if (CrateRemoved != null)
                CrateRemoved(instance);
        }

        public void Load()
        {
            setupSerialization();
            lootCrates.Clear();
            var saveData = SaveFactory.CryptedSaveFile.GetString(saveKey, "");
            var loadedInstances = crateSerialization.DeserializeFromJson(saveData);
            // AddCrate is called without persist, so loading triggers no saves. CrateAdded still
            // fires once per loaded crate.
            foreach (var crateInstance in loadedInstances)
            {
                AddCrate(crateInstance);
            }
        }

        public void Save()
        {
            setupSerialization();
            var json = crateSerialization.SerializeToJson(LootCrates);
            SaveFactory.CryptedSaveFile.SetString(saveKey, json);
        }

        public static LootCrateManager FindInstance()
        {
            // Returns the first loaded asset of this type. The index throws if none is loaded.
            return Resources.FindObjectsOfTypeAll<LootCrateManager>()[0];
        }
    }
}
