// The survivors' skills (J33), one a skin of the run persister's, and the leader's boosts of the "Game" scene: src's skills
// and boosts, one asset each, with plain values.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The survivors' skills, one a skin (RunPersistency): the gunner (+5% weapon damage, 5% more a level), the
        /// runner (20% faster), the slower (zombies within 3 are 10% slower, a level 2% more), the tough one (5% less damage
        /// taken, a level 1% less), the healer (heals the team within 3 every 5 seconds of a day), and the skills that give a
        /// survivor a part of its own: the supplier (every 5 seconds a quarter clip to the team within 3), the looter (a chance
        /// to double the parts it loots), the mine layer (a mine every 25 seconds of a day, a level one less), the thief (a
        /// chance to loot a house again) and the innocent (its death lowers the zombies' threat).</summary>
        static AbstractCharacterSkill[] Skills()
        {
            var mine = EngineLoop.CreatePrefab("Mine");
            mine.layer = 2; // out of the survivors' sight checks
            mine.AddComponent<CircleCollider2D>().isTrigger = true;
            mine.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Set(Set(Set(mine.AddComponent<Mine>(), "damage", 40), "layermask", (LayerMask)1), "defaultDamageType", DamageType.Explosive);
            Set(Set(mine.GetComponent<Mine>(), "autoDetonation", 10f), "explosionRadius", 1.5f);
            return new AbstractCharacterSkill[] {
                Skill(ScriptableObject.CreateInstance<WeaponDamageSkill>(), "gunner", 0.05f, 0.05f),
                Skill(Set(ScriptableObject.CreateInstance<RunnerSkill>(), "runningSpeedModifier", 1.2f), "runner"),
                Skill(Set(ScriptableObject.CreateInstance<SlowNearbySkill>(), "mask", (LayerMask)1), "slower"),
                Skill(Set(ScriptableObject.CreateInstance<GenericBuffSkill>(), "buffs", new[] {
                    new ScalableBuffDefinition { type = BuffType.DamageReduction, BaseAmount = 0.05f, PerLevelAmount = 0.01f } }), "tough"),
                Skill(Set(ScriptableObject.CreateInstance<HealerSkill>(), "mask", (LayerMask)(1 << SurvivorLayer)), "healer"),
                Giving<AmmunitionSupplierSkill>("supplier", s => Set(Set(Set(Set(s, "delay", 5f), "mask", (LayerMask)(1 << SurvivorLayer)), "radius", 3f), "refillFactor", 0.25f)),
                Giving<LooterSkill>("looter"),
                Giving<MineLayerSkill>("mine_layer", s => Set(s, "minePrefab", mine)),
                Giving<ThiefSkill>("thief"),
                Giving<InnocentSkill>("innocent"),
            };
        }

        /// <summary>A skill of this id (its name; its description's term survivor_skills/id) and the values its description shows.</summary>
        static T Skill<T>(T skill, string id, float baseValue = 0f, float perLevel = 0f) where T : AbstractCharacterSkill
        {
            skill.SkillId = skill.SkillName = id;
            skill.SkillBaseValue = baseValue;
            skill.SkillPerLevelValue = perLevel;
            skill.StaticSkillDescription = "survivor_skills/" + id;
            skill.DynamicSkillDescription = baseValue == 0f && perLevel == 0f ? "" : skill.StaticSkillDescription; // values shown where it has some
            return skill;
        }

        /// <summary>A skill that gives its survivor a part of its own (a prefab of the component T, set up).</summary>
        static GenericGivePrefabSkill Giving<T>(string id, System.Func<T, T> setup = null) where T : MonoBehaviour
        {
            var prefab = EngineLoop.CreatePrefab(id);
            var part = prefab.AddComponent<T>();
            setup?.Invoke(part);
            return Skill(Set(ScriptableObject.CreateInstance<GenericGivePrefabSkill>(), "prefab", prefab), id);
        }

        /// <summary>The leader's boosts, all of them the leader's: +10 maximum health, +10% damage, an energy token of the basic
        /// powers dropped every 20 seconds of a day, 2 health a kill, 1 health a loot picked up, 5 parts carried from the start of
        /// each day, and on a new run (no parts yet, each weapon held) the merchant's rifle.</summary>
        static AbstractCharacterBoostEffect[] LeaderBoosts(Inventory weapons)
        {
            var energy = Get<EnergyType>(GameObject.Find("BasicEnergyResetter").GetComponent<EnergyResetter>(), "energyType");
            var rifle = Get<AbstractScriptableObjectList[]>(MerchantStock, "weaponLists")[0].Objects<WeaponTypeSpecification>()[0];
            var startParts = EngineLoop.CreatePrefab("StartParts"); // 5 parts, in the leader's sack alone (no collider: none picks it up)
            startParts.AddComponent<ScrapItem>().CurrencyAmount = new GameBalance.GameEconomyAmount { Parts = 5 };
            return new AbstractCharacterBoostEffect[] {
                Boost(Set(ScriptableObject.CreateInstance<LeaderMaxHPModifier>(), "amount", 10), "max_hp"),
                Boost(Set(ScriptableObject.CreateInstance<LeaderBuffBoostEffect>(), "buffs", new[] { new BuffDefinition { type = BuffType.Damage, amount = 0.1f } }), "damage"),
                Boost(Set(Set(ScriptableObject.CreateInstance<LeaderDropEnergy>(), "prefab", new[] { EnergyDrop(energy, 1).gameObject }), "timeBetweenDrops", 20f), "drop_energy"),
                Boost(Set(ScriptableObject.CreateInstance<LeaderHealOnKill>(), "amount", 2), "heal_on_kill"),
                Boost(Set(ScriptableObject.CreateInstance<LeaderHealOnPartPickup>(), "amount", 1), "heal_on_pickup"),
                Boost(Set(Set(ScriptableObject.CreateInstance<LeaderStartScrap>(), "amount", 1), "prefab", startParts), "start_scrap"),
                Boost(Set(Set(ScriptableObject.CreateInstance<LeaderStartWeaponUpgrade>(), "weapon", rifle), "weaponInventory", weapons), "start_weapon"),
            };
        }

        /// <summary>A leader boost of this id: its name's term leader/id, its description's leader/id_description.</summary>
        static T Boost<T>(T boost, string id) where T : AbstractCharacterBoostEffect
        {
            boost.__SetGUID(id);
            return Set(Set(boost, "name", "leader/" + id), "description", "leader/" + id + "_description");
        }
    }
}
