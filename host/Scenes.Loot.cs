// The "Game" scene's loot pieces: the map loot handed out at the start of a day, the click that sends a survivor to
// loot, and survivors who loot and pick up what falls out.
using System;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the map loot: the main camera, the world mouse clicker and currency looter (a click on a lootable sends
        /// the nearest survivor), the parts feedback, and the map loot distribution that puts this many parts a day into the
        /// map's searchable containers. Returns the parts prefab (worth the given parts).</summary>
        public static ScrapItem AddMapLoot(int partsPerDay, long partsEach = 5)
        {
            if (Camera.main == null)
            {
                var camera = Make("Main Camera", null, typeof(Camera));
                camera.tag = "MainCamera";
                camera.transform.position = new Vector3(0f, 0f, -10f);
            }
            Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            var looter = Make("CurrencyLooter", null, typeof(CurrencyLooter)).GetComponent<CurrencyLooter>();
            Set(looter, "normalLootMask", (LayerMask)~0);
            Set(looter, "prioritizedLootMask", (LayerMask)~0);

            var feedback = EngineLoop.CreatePrefab("PartsFeedback");
            feedback.AddComponent<CanvasGroup>();
            var effect = feedback.AddComponent<AddPointsWorldspaceEffectInstance>();
            Set(Make("PartsWorldSpaceFeedback", null, typeof(PartsWorldSpaceFeedback)).GetComponent<PartsWorldSpaceFeedback>(), "prefabToSpawn", effect);

            var parts = EngineLoop.CreatePrefab("Parts");
            parts.AddComponent<CircleCollider2D>().radius = 0.2f;
            var scrap = parts.AddComponent<ScrapItem>();
            scrap.CurrencyAmount = new GameBalance.GameEconomyAmount { Parts = partsEach };

            var progression = ScriptableObject.CreateInstance<ItemWaveProgression>();
            progression.progressionInfo = new[] { new ItemWaveProgression.ProgressionPoint { progress = 0f, availableAmount = partsPerDay } };
            progression.containersUsedPercentage = 1f;
            var spawner = Make("LootItemSpawner", null, typeof(LootItemSpawner)).GetComponent<LootItemSpawner>();
            Set(Set(Set(spawner, "map", GameObject.Find("Map").GetComponent<RectTransform>()), "checkRadius", 0.5f), "maxChecks", 10);
            var distribution = Make("MapLootDistribution", null, typeof(SearchableContainerManager), typeof(MapLootDistributionManager)).GetComponent<MapLootDistributionManager>();
            Set(distribution, "containerManager", distribution.GetComponent<SearchableContainerManager>());
            Set(distribution, "prefabs", new AbstractCurrencyLoot[] { scrap });
            Set(distribution, "progression", progression);
            Set(distribution, "randomSpawner", spawner);
            Set(distribution, "sizeBonusMappings", new MapLootDistributionManager.SizeBonusMapping[0]);
            Set(distribution, "lootBonusMappings", new MapLootDistributionManager.LootBonusMapping[0]);
            return scrap;
        }

        /// <summary>A searchable container (a bin) on the map at the position, searched in this many seconds.</summary>
        public static SearchableContainer LootContainer(Vector3 position, float seconds)
        {
            var go = Make("Bin", null, typeof(BoxCollider2D));
            go.transform.position = position;
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            var container = go.AddComponent<SearchableContainer>();
            container.TimeNeeded = seconds;
            container.ContainedPrefabs = new GameObject[0];
            return container;
        }

        /// <summary>A survivor who loots, at the position: a character with its path, collider, loot sack (its finds counted into
        /// the temporary balance), the handler that walks to a lootable and loots it, and the pick-up of loot nearby.</summary>
        public static CharacterBehaviour Looter(Vector3 position, int health = 10)
        {
            var go = Make("Survivor", null, typeof(CircleCollider2D), typeof(Pathfinding.AIPathDD), typeof(LootSack), typeof(CharacterLoot),
                typeof(LootableProgressLootBehaviour), typeof(PickUpInRadius), typeof(CurrencyLootBehaviour));
            go.SetActive(false);
            go.transform.position = position;
            go.GetComponent<CircleCollider2D>().radius = 0.3f;
            Set(go.GetComponent<CharacterLoot>(), "lootSack", go.GetComponent<LootSack>());
            var pickUp = go.GetComponent<PickUpInRadius>();
            Set(pickUp, "radius", 4f);
            Set(pickUp, "lootActionRadius", 0.5f);
            Set(pickUp, "moveSpeed", 2f);
            Set(pickUp, "pickUpRate", 0.25f);
            Set(pickUp, "mask", (LayerMask)~0);
            var survivor = go.AddComponent<CharacterBehaviour>();
            survivor.AssignCharacter(new Character(new CharacterStats(health, 1, 1, 1, 1), null));
            go.SetActive(true);
            return survivor;
        }
    
        /// <summary>A kind of weapon of common rarity, a plain gun with no mods.</summary>
        public static WeaponTypeSpecification LootWeaponType(string name, float damage = 5f)
        {
            var bullet = EngineLoop.CreatePrefab("Bullet");
            bullet.AddComponent<Rigidbody2D>();
            bullet.AddComponent<CircleCollider2D>().radius = 0.05f;
            bullet.AddComponent<Bullet>();
            var info = ScriptableObject.CreateInstance<WeaponInformation>();
            info.name = name;
            Set(info, "bulletPrefab", bullet);
            Set(info, "baseStats", new BaseWeaponStats { _damage = damage, _range = 8f, _attacksPerSeconds = 1f,
                _ammoInClip = 10f, _reloadDuration = 1f, _bulletSpeed = 20f, _precision = 100f, _damageType = DamageType.Kinetic });
            var rarity = Set(Set(ScriptableObject.CreateInstance<Rarity>(), "rarityName", "common"), "relativeChance", 1f);
            Set(rarity, "lootNiveuAdjustments", new Rarity.LootNiveuRelativeChanceAdjustment[0]);
            var type = ScriptableObject.CreateInstance<WeaponTypeSpecification>();
            type.name = name;
            Set(Set(type, "weaponType", info), "rarity", rarity);
            Set(type, "availableEffectModifiers", new WeaponModifierDefinition[0]);
            Set(type, "availableStatModifiers", new WeaponModifierDefinition[0]);
            Set(type, "forcedModifiers", new WeaponModifierDefinition[0]);
            return type;
        }

        /// <summary>A weapon lying on the map, of one of these kinds (rolled by rarity), that survivors pick up into the inventory.</summary>
        public static LootableWeapon WeaponPickup(Vector3 position, Inventory inventory, params WeaponTypeSpecification[] kinds)
        {
            var all = Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", (ScriptableObject[])kinds);
            var filter = Set(Set(ScriptableObject.CreateInstance<WeaponRarityFilter>(), "input", all), "rarityToSearch", kinds[0].Rarity);
            Set(filter, "exclude", new WeaponTypeSpecification[0]);
            return Pickup<LootableWeapon>("Weapon", position, (weapon, sprite) =>
            {
                Set(Set(weapon, "weaponTypeLists", new AbstractScriptableObjectList[] { filter }), "targetInventory", inventory);
                return Set(Set(weapon, "allowCharacterLoot", true), "weaponRenderer", new[] { sprite });
            });
        }

        /// <summary>A special power lying on the map: one of these powers not yet in the inventory goes into it.</summary>
        public static LootablePower PowerPickup(Vector3 position, Inventory inventory, params SpecialPowerDefinition[] powers) =>
            Pickup<LootablePower>("Power", position, (power, _) => Set(Set(power, "inventory", inventory),
                "powerList", Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", (ScriptableObject[])powers)));

        /// <summary>A piece of the map to the factory, counted by the map piece manager when picked up.</summary>
        public static LootableMapPiece MapPiecePickup(Vector3 position, MapPieceManager pieces) =>
            Pickup<LootableMapPiece>("MapPiece", position, (piece, sprite) => Set(Set(piece, "mapPieceManager", pieces), "mapPieceRenderer", sprite));

        /// <summary>An energy token worth this many tokens of the energy.</summary>
        public static EnergyPickUp EnergyPickup(Vector3 position, EnergyType energy, int amount) =>
            Pickup<EnergyPickUp>("Energy", position, (token, _) => Set(Set(token, "energyType", energy), "amount", amount));

        /// <summary>A key to the factory's doors.</summary>
        public static LootableFactoryKey KeyPickup(Vector3 position) => Pickup<LootableFactoryKey>("FactoryKey", position, (key, _) => key);

        /// <summary>An item on the map: its collider, its sprite and its loot component, set up before it wakes.</summary>
        static T Pickup<T>(string name, Vector3 position, Func<T, SpriteRenderer, T> setup) where T : AbstractCurrencyLoot
        {
            var go = Make(name, null, typeof(CircleCollider2D), typeof(SpriteRenderer));
            go.SetActive(false);
            go.transform.position = position;
            go.GetComponent<CircleCollider2D>().radius = 0.2f;
            var item = setup(go.AddComponent<T>(), go.GetComponent<SpriteRenderer>());
            go.SetActive(true);
            return item;
        }
    }
}
