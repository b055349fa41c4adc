// The "Game" scene's weapon mods (J30): src's mod factories, one asset each, that the scene's weapon kinds roll from, the
// weapon upgrade day adds and the run's save finds again; and the lines of a weapon card that show them.
using System.Linq;
using TMPro;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The scene's weapon mods (AddWeaponMods): the stat mods, then the effect mods.</summary>
        public static AbstractWeaponModFactory[] WeaponMods { get; private set; }

        /// <summary>Gives the scene's weapon kinds (the starting team's list, which the houses and the rescued survivors also
        /// give, and the merchant's lists) these mods to roll their number of mods from: the stat mods +10-30% damage and
        /// +5-15% dodge chance; the effect mods a counterattack of a dodged hit, a 5-15% chance on a kill to refill the basic
        /// powers' energy, gore on a hit, 1-3 health a kill, a 10-30% chance on a kill to reload at once, the legendary mark,
        /// a 20-50% chance to pierce, a 10-30% chance to push the zombie hit back and a knockback around a melee hit (radius
        /// 1-2). After the basic powers and the merchant.</summary>
        static void AddWeaponMods()
        {
            var energy = Get<EnergyType>(GameObject.Find("BasicEnergyResetter").GetComponent<EnergyResetter>(), "energyType");
            WeaponMods = new AbstractWeaponModFactory[] {
                Mod(Set(ScriptableObject.CreateInstance<WeaponStatsModifierFactory>(), "buff", WeaponBuffs.Damage), "damage", "amount", 0.1f, 0.3f),
                Mod(Set(ScriptableObject.CreateInstance<CharacterStatsModifierFactory>(), "buff", BuffType.DodgeChance), "dodge", "amount", 0.05f, 0.15f),
                Mod(ScriptableObject.CreateInstance<CounterAttackEffectModFactory>(), "counter_attack", "amount", 1f, 2f, false),
                Mod(Set(ScriptableObject.CreateInstance<EnergyDropOnKillModFactory>(), "energyToRefill", energy), "energy_on_kill", "chance", 0.05f, 0.15f),
                Mod(ScriptableObject.CreateInstance<GoreOnDamageModFactory>(), "gore", "amount", 1f, 1f, false),
                Mod(ScriptableObject.CreateInstance<HealOnKillEffectModFactory>(), "heal_on_kill", "amount", 1f, 3f, false),
                Mod(ScriptableObject.CreateInstance<InstantReloadOnKillModFactory>(), "reload_on_kill", "chance", 0.1f, 0.3f),
                Mod(ScriptableObject.CreateInstance<LegendaryModFactory>(), "legendary", null, 0f, 0f),
                Mod(ScriptableObject.CreateInstance<PiercingBulletModFactory>(), "piercing", "chance", 0.2f, 0.5f),
                Mod(ScriptableObject.CreateInstance<PushEffectModModFactory>(), "push", "chance", 0.1f, 0.3f),
                Mod(ScriptableObject.CreateInstance<KnockbackOnImpactFactory>(), "knockback", "radius", 1f, 2f, false),
            };
            WeaponModifierDefinition[] Definitions(bool effects) =>
                WeaponMods.Where(m => m.IsEffectMod == effects).Select(m => new WeaponModifierDefinition { modFactory = m }).ToArray();
            var kinds = Get<AbstractScriptableObjectList>(Object.FindObjectOfType<InitialSurvivorSpawner>(true), "startingWeaponList").Objects<WeaponTypeSpecification>()
                .Concat(Get<AbstractScriptableObjectList[]>(MerchantStock, "weaponLists").SelectMany(l => l.Objects<WeaponTypeSpecification>()));
            foreach (var kind in kinds)
                Set(Set(Set(kind, "availableStatModifiers", Definitions(false)), "availableEffectModifiers", Definitions(true)), "forcedModifiers", new WeaponModifierDefinition[0]);
        }

        /// <summary>A weapon mod of this id (its save id; its description's term weapon_mods/id), rolling the parameter between
        /// the bounds, shown as a percentage or as a number; the damage and dodge mods are stat mods, the others effect mods.</summary>
        static T Mod<T>(T factory, string id, string parameter, float min, float max, bool percent = true) where T : AbstractWeaponModFactory
        {
            factory.__SetGUID(id);
            Set(factory, "isEffectMod", !(factory is WeaponStatsModifierFactory || factory is CharacterStatsModifierFactory));
            Set(factory, "modParameters", parameter == null ? new WeaponModParameter[0] : new[] { new WeaponModParameter { name = parameter, minValue = min, maxValue = max } });
            return Set(Set(factory, "descriptionKey", "weapon_mods/" + id), "numberFormatKey", percent ? "weapon_mods/percent" : "weapon_mods/number");
        }

        /// <summary>A weapon display's mods: a line (prefab) for each, none left out.</summary>
        static PopupWeaponDisplay WithModLines(PopupWeaponDisplay display)
        {
            var line = EngineLoop.CreatePrefab("Mod");
            line.AddComponent<RectTransform>();
            line.AddComponent<TextMeshProUGUI>();
            return Set(Set(display, "modificationPrefab", line), "modTypesToIgnore", new WeaponBuffs[0]);
        }
    }
}
