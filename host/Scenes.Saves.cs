// The saves' parts (J40): the run's sub-persisters (the team's weapons, base items and powers, the run rating's counts, the
// days' store), made once a session as the run persister is. The Game scene's save loads and saves them; its run persister
// clears the weapons, items and powers with a run over, while the rating and the days stay for the end of the run's panels.
// The menu clears them all with a run left or ended for a new one.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static RunPersistencyManager runPartsOf;
        static WeaponInventoryPersistency runWeapons;
        static BaseItemInventoryPersistency runItems;
        static SpecialPowerPersistency runPowers;
        static ScriptableObject runRating;

        /// <summary>The days' store (a sub-persister of the run's save; FoodResourceEffect adds each day's survivors to it).</summary>
        public static DayTrackingPersistency DayTracking { get; private set; }

        /// <summary>The run persister's sub-persisters: in the menu none while its save loads (the menu holds none of their
        /// parts), then all of them (cleared with the run as a new one starts); in the Game scene the weapons, items and
        /// powers. Returns the run's parts that the Game scene's save holds itself.</summary>
        static ScriptableObject[] RunParts(string scene)
        {
            if (runPartsOf != RunPersistency())
            {
                runPartsOf = RunPersistency();
                runWeapons = Set(ScriptableObject.CreateInstance<WeaponInventoryPersistency>(), "weaponInventory", ScriptableObject.CreateInstance<Inventory>());
                DayTracking = Set(Set(ScriptableObject.CreateInstance<DayTrackingPersistency>(), "weaponPersistency", runWeapons), "persistencyManager", runPartsOf);
                runRating = ScriptableObject.CreateInstance<RunRatingStatsPersistency>();
                runItems = Set(ScriptableObject.CreateInstance<BaseItemInventoryPersistency>(), "equipableInventory", ScriptableObject.CreateInstance<Inventory>());
                runPowers = Set(ScriptableObject.CreateInstance<SpecialPowerPersistency>(), "equipableInventory", ScriptableObject.CreateInstance<Inventory>());
            }
            var parts = scene == Game ? new ScriptableObject[] { runWeapons, runItems, runPowers } : scene == MainMenu ? new[] { runWeapons, runItems, runPowers, runRating, DayTracking } : null;
            // As the persister resolves its providers (its Clear uses them resolved).
            Set(Set(runPartsOf, "subPersisterProviders", parts), "subPersisters", parts?.Cast<ISubPersistencyModule>().ToArray());
            return new[] { runRating, DayTracking };
        }

        /// <summary>The menu's: none while the menu's save loads, then all of them, once the scene has woken (and loaded).</summary>
        static void MenuRunParts()
        {
            RunParts(null);
            WhenLoaded(() => RunParts(MainMenu));
        }

        /// <summary>Does this once, when the scene being built has woken and loaded.</summary>
        static void WhenLoaded(System.Action act)
        {
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> once = null;
            once = (scene, mode) => { UnityEngine.SceneManagement.SceneManager.sceneLoaded -= once; act(); };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += once;
        }

        /// <summary>A new run's kit: the game's provider gives the run specialization's initial powers and items (a daily run
        /// the day's power and item) and equips the first of each into the first slots, once the scene's save has loaded and
        /// found no power (a continued run's come from the save).</summary>
        static void AddRunKit(SaveGameManager save)
        {
            var provider = Make("InitialRunSpecializationItemProvider", null);
            provider.SetActive(false);
            var kit = Set(provider.AddComponent<InitialRunSpecializationItemProvider>(), "powerInventory", PowerInventory);
            Set(Set(Set(kit, "itemInventory", BaseItemInventory), "itemSlotManager", BaseItemSlots), "saveGameManager", save);
            provider.SetActive(true);
        }

        /// <summary>The base items' slots (the slot manager the base's item panels share).</summary>
        public static BaseItemSlotManager BaseItemSlots { get; private set; }

        /// <summary>The Game scene's run parts over the scene's pieces (its weapons, the weapon kinds and mods, base items and powers a run
        /// may hold, the merchant's item and power inventories, the item slots, made here), joined before
        /// the game manager loads the save; returns the parts the scene's save holds itself.</summary>
        static ScriptableObject[] RunSaves(Inventory weapons, ScriptableObject[] weaponKinds, ScriptableObject[] items, ScriptableObject[] powers)
        {
            var own = RunParts(Game);
            Set(runWeapons, "weaponInventory", weapons);
            Set(runWeapons, "weaponTypeList", Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", weaponKinds));
            Set(runWeapons, "weaponModList", Set(ScriptableObject.CreateInstance<WeaponModList>(), "objects", (ScriptableObject[])WeaponMods));
            var itemList = Set(ScriptableObject.CreateInstance<BaseItemList>(), "objects", items);
            var powerList = Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", powers);
            Set(Set(DayTracking, "itemLookup", itemList), "powerLookup", powerList);
            var merchant = Object.FindObjectOfType<MerchantShop>();
            BaseItemSlots = ScriptableObject.CreateInstance<BaseItemSlotManager>();
            Set(Set(Set(runItems, "equipableInventory", Get(merchant, "itemsInventory")), "itemTypeList", itemList), "baseItemSlotManager", BaseItemSlots);
            Set(Set(runPowers, "equipableInventory", Get(merchant, "powersInventory")), "itemTypeList", powerList);
            return own;
        }
    }
}
