// The run modifiers (J02, J41): src's run modifier kinds, one asset each, among the standard specialization's unlockables
// (the meta tree shows each at the level that opens it), and the Game scene's RunModifierManager, which applies those a
// specialization has opened. And the weapon displays' stat bars (J30): src's eight stat bar kinds.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The session's run modifiers (made with the run choices), in the order the standard specialization opens them.</summary>
        public static AbstractRunModifier[] RunModifiers { get; private set; }

        /// <summary>The standard specialization's unlockables: the first run modifier (a base item's upgrade costs 10 parts
        /// more) at level 2, then the given ones, then a modifier a level: a weapon's repair 5 parts more, the map's houses
        /// searched in 1.5 times the time, an airdrop's crate dropped at half the chance, the merchant and vending machines
        /// offering one thing, the basic powers' energy 1.5 times their price, the zombies a level higher, one more kind of
        /// zombie a threat level, every survivor 10 less maximum health, one mission card less, one starting survivor less.</summary>
        static ScriptableObject[] WithRunModifiers(params ScriptableObject[] unlockables)
        {
            var lessHealth = Set(ScriptableObject.CreateInstance<LeaderMaxHPModifier>(), "amount", -10);
            RunModifiers = new AbstractRunModifier[] {
                Modifier(Set(ScriptableObject.CreateInstance<UpgradeCostModifier>(), "extraCost", 10), "upgrade_cost"),
                Modifier(Set(ScriptableObject.CreateInstance<RepairCostModifier>(), "extraCost", 5), "repair_cost"),
                Modifier(Set(ScriptableObject.CreateInstance<HouseModifier>(), "searchTimeModifier", 1.5f), "house_search"),
                Modifier(Set(ScriptableObject.CreateInstance<CrateSpawnModifier>(), "spawnChance", 0.5f), "crate_spawn"),
                Modifier(ScriptableObject.CreateInstance<LimitVendingMachine>(), "limit_vending"),
                Modifier(Set(ScriptableObject.CreateInstance<IncreaseBasicCooldowns>(), "increaseFactor", 0.5f), "basic_cooldowns"),
                Modifier(Set(ScriptableObject.CreateInstance<ZombieLevelIncrease>(), "levelIncrease", 1), "zombie_level"),
                Modifier(Set(ScriptableObject.CreateInstance<IncreaseAvailableZombieTypes>(), "amount", 1), "zombie_types"),
                Set(Modifier(Set(ScriptableObject.CreateInstance<ApplyCharacterBuffToAll>(), "effect", lessHealth), "less_health"), "scope", ModifierScope.Character),
                Modifier(Set(ScriptableObject.CreateInstance<MissionNumberModifier>(), "numberModifier", -1), "mission_number"),
                Modifier(Set(ScriptableObject.CreateInstance<InitialSurvivorModifier>(), "reduceAmount", 1), "initial_survivors"),
            };
            return RunModifiers.Take(1).Concat(unlockables).Concat(RunModifiers.Skip(1)).ToArray();
        }

        /// <summary>A run modifier of this id: its save id, its name's term modifiers/id, its description's modifiers/id_description.</summary>
        static T Modifier<T>(T modifier, string id) where T : AbstractRunModifier
        {
            modifier.__SetGUID(id);
            return Set(Set(modifier, "name", "modifiers/" + id), "description", "modifiers/" + id + "_description");
        }

        /// <summary>The Game scene's run modifier manager over the session's modifiers that no specialization locks or one has
        /// opened at its level: it applies them as the scene starts (a survivor's as each joins), acting on this scene's
        /// missions, merchant stock, weapons and basic powers. Made last, once the parts they act on are in the scene.</summary>
        static void AddRunModifiers()
        {
            var energy = Get<EnergyType>(GameObject.Find("BasicEnergyResetter").GetComponent<EnergyResetter>(), "energyType");
            Set(RunModifiers.OfType<IncreaseBasicCooldowns>().Single(), "types", new[] { energy });
            Set(RunModifiers.OfType<MissionNumberModifier>().Single(), "missionManager", RAGameManager.FindInstance().MissionManager);
            Set(RunModifiers.OfType<LimitVendingMachine>().Single(), "shopItems", MerchantStock);
            Set(RunModifiers.OfType<RepairCostModifier>().Single(), "weaponInventory", WeaponInventory);
            var list = Set(ScriptableObject.CreateInstance<RunModifierList>(), "objects", (ScriptableObject[])RunModifiers);
            var opened = Set(Set(ScriptableObject.CreateInstance<UnlockedScriptableObjectFilter>(), "input", list), "runSpecializationList", Specializations);
            var manager = Make("RunModifierManager", null);
            manager.SetActive(false);
            Set(manager.AddComponent<RunModifierManager>(), "filteredBuffList", opened);
            manager.SetActive(true);
        }

        /// <summary>A weapon display's stat bars, each shown for a weapon it applies to: attacks a second (0-4), range (0-12),
        /// clip size (0-30) and reload speed (0-2 a second) of a gun, pellets of a shotgun (0-10), a rocket's explosion radius
        /// (0-5), a melee weapon's attack radius (0-3) and block chance (0-50%). Each is a fill between its bounds, the
        /// increase and decrease over the weapon compared, and the value's number; the guns' bars are left out of a
        /// comparison with a melee weapon, the melee weapons' out of one between guns.</summary>
        static PopupWeaponDisplay WithStatBars(PopupWeaponDisplay display)
        {
            var stats = Ui("Stats", display.transform).transform;
            StatBar<AttackSpeedStatBar>(stats, "AttacksPerSecond", 4f);
            StatBar<RangeStatBar>(stats, "Range", 12f);
            Set(StatBar<ClipSizeStatBar>(stats, "ClipSize", 30f), "ignoreMeleeComparison", true);
            Set(StatBar<ReloadStatBar>(stats, "ReloadSpeed", 2f), "ignoreMeleeComparison", true);
            StatBar<PelletCountStatBar>(stats, "Pellets", 10f);
            StatBar<ExplosionRadiusStatBar>(stats, "ExplosionRadius", 5f);
            Set(StatBar<AttackRadiusStartBar>(stats, "AttackRadius", 3f), "ignoreRangeComparison", true);
            Set(StatBar<BlockChanceStatBar>(stats, "BlockChance", 50f), "ignoreRangeComparison", true);
            return display;
        }

        static T StatBar<T>(Transform stats, string name, float max) where T : AbstractWeaponstatBar
        {
            var bar = Ui<T>(name, stats);
            foreach (var part in new[] { "barFill", "increaseBar", "decreaseBar" })
                Set(bar, part, Ui<Image>(part, bar.transform).transform);
            var number = Ui<Image>("numberBar", bar.transform).transform;
            var inside = Ui("numberBarInside", number).transform;
            Set(Set(Set(bar, "numberBar", number), "numberBarInside", inside), "textField", Ui<TMPro.TextMeshProUGUI>("value", inside));
            return Set(Set(bar, "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f)), "maxValue", max);
        }
    }
}
