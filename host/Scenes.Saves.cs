// The saves' parts (J40): the run's sub-persisters (the team's weapons and powers, the run rating's counts, the days'
// store), made once a session as the run persister is. The Game scene's save loads and saves them; its run persister
// clears the weapons and powers with a run over, while the rating and the days stay for the end of the run's panels. The
// menu clears them all with a run left or ended for a new one.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static RunPersistencyManager runPartsOf;
        static WeaponInventoryPersistency runWeapons;
        static SpecialPowerPersistency runPowers;
        static ScriptableObject runRating;

        /// <summary>The days' store (a sub-persister of the run's save; FoodResourceEffect adds each day's survivors to it).</summary>
        public static DayTrackingPersistency DayTracking { get; private set; }

        /// <summary>The run persister's sub-persisters: in the menu none while its save loads (the menu holds none of their
        /// parts), then all of them (cleared with the run as a new one starts); in the Game scene the weapons and powers.
        /// Returns the run's parts that the Game scene's save holds itself.</summary>
        static ScriptableObject[] RunParts(string scene)
        {
            if (runPartsOf != RunPersistency())
            {
                runPartsOf = RunPersistency();
                runWeapons = Set(ScriptableObject.CreateInstance<WeaponInventoryPersistency>(), "weaponInventory", ScriptableObject.CreateInstance<Inventory>());
                DayTracking = Set(Set(ScriptableObject.CreateInstance<DayTrackingPersistency>(), "weaponPersistency", runWeapons), "persistencyManager", runPartsOf);
                runRating = ScriptableObject.CreateInstance<RunRatingStatsPersistency>();
                runPowers = Set(ScriptableObject.CreateInstance<SpecialPowerPersistency>(), "equipableInventory", ScriptableObject.CreateInstance<Inventory>());
            }
            var parts = scene == Game ? new ScriptableObject[] { runWeapons, runPowers } : scene == MainMenu ? new[] { runWeapons, runPowers, runRating, DayTracking } : null;
            // As the persister resolves its providers (its Clear uses them resolved).
            Set(Set(runPartsOf, "subPersisterProviders", parts), "subPersisters", parts?.Cast<ISubPersistencyModule>().ToArray());
            return new[] { runRating, DayTracking };
        }

        /// <summary>The menu's: none while the menu's save loads, then all of them, once the scene has woken (and loaded).</summary>
        static void MenuRunParts()
        {
            RunParts(null);
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> join = null;
            join = (scene, mode) => { UnityEngine.SceneManagement.SceneManager.sceneLoaded -= join; RunParts(MainMenu); };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += join;
        }

        /// <summary>A new run's powers, given once the scene's save has loaded and found none (a continued run's come from
        /// the save).</summary>
        static void NewRunKit(params SpecialPowerDefinition[] powers)
        {
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> give = null;
            give = (scene, mode) =>
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= give;
                if (!PowerInventory.EquipablesInInventory.Any())
                    foreach (var power in powers) PowerInventory.AddToInventory(power);
            };
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += give;
        }

        /// <summary>The Game scene's run parts over the scene's pieces (its weapons, the weapon kinds, base items and powers a run
        /// may hold, the merchant's power inventory), joined before the game manager loads the save; returns the parts the
        /// scene's save holds itself.</summary>
        static ScriptableObject[] RunSaves(Inventory weapons, ScriptableObject[] weaponKinds, ScriptableObject[] items, ScriptableObject[] powers)
        {
            var own = RunParts(Game);
            Set(runWeapons, "weaponInventory", weapons);
            Set(runWeapons, "weaponTypeList", Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", weaponKinds));
            Set(runWeapons, "weaponModList", Set(ScriptableObject.CreateInstance<WeaponModList>(), "objects", new ScriptableObject[0]));
            Set(DayTracking, "itemLookup", Set(ScriptableObject.CreateInstance<BaseItemList>(), "objects", items));
            var powerList = Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", powers);
            Set(DayTracking, "powerLookup", powerList);
            Set(Set(runPowers, "equipableInventory", Get(Object.FindObjectOfType<MerchantShop>(), "powersInventory")), "itemTypeList", powerList);
            return own;
        }
    }
}
