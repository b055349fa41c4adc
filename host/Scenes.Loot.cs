// The "Game" scene's loot pieces: the map loot handed out at the start of a day, the click that sends a survivor to
// loot, and survivors who loot and pick up what falls out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the map loot: the main camera and the world mouse clicker (where missing), the currency looter (a click on a lootable sends
        /// the nearest survivor), the parts and food feedback, and the map loot distribution that puts this many parts a day into the
        /// map's searchable containers. Returns the parts prefab (worth the given parts).</summary>
        public static ScrapItem AddMapLoot(int partsPerDay, long partsEach = 5)
        {
            if (Camera.main == null)
            {
                var camera = Make("Main Camera", null, typeof(Camera));
                camera.tag = "MainCamera";
                camera.transform.position = new Vector3(0f, 0f, -10f);
            }
            if (UnityEngine.Object.FindObjectOfType<WorldMouseClicker>() == null) Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            var looter = Make("CurrencyLooter", null, typeof(CurrencyLooter)).GetComponent<CurrencyLooter>();
            Set(looter, "normalLootMask", (LayerMask)~0);
            Set(looter, "prioritizedLootMask", (LayerMask)~0);

            var feedback = EngineLoop.CreatePrefab("PointsFeedback");
            feedback.AddComponent<CanvasGroup>();
            var effect = feedback.AddComponent<AddPointsWorldspaceEffectInstance>();
            Set(Make("PartsWorldSpaceFeedback", null, typeof(PartsWorldSpaceFeedback)).GetComponent<PartsWorldSpaceFeedback>(), "prefabToSpawn", effect);
            Set(Make("FoodWorldSpaceFeedback", null, typeof(FoodWorldSpaceFeedback)).GetComponent<FoodWorldSpaceFeedback>(), "prefabToSpawn", effect);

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
            return MapLootParts = scrap;
        }

        /// <summary>The parts prefab of the scene's map loot (AddMapLoot).</summary>
        public static ScrapItem MapLootParts { get; private set; }

        /// <summary>Crate drops: the loot crate spawner, whose crates (searched in two seconds) hold three of the item.</summary>
        public static LootCrateSpawner AddCrateDrops(GameObject item)
        {
            var items = Set(ScriptableObject.CreateInstance<DropableItemsList>(), "weightedItems", new[] { new WeightedItem { itemPrefab = item, weight = 1 } });
            var spec = ScriptableObject.CreateInstance<WorldLootCrateSpecification>();
            Set(Set(Set(spec, "regularList", items), "minRandomItems", 3), "maxRandomItems", 3);
            Set(Set(spec, "minRareItems", 0), "additionalRareItems", 0);
            var prefab = EngineLoop.CreatePrefab("Crate");
            prefab.AddComponent<BoxCollider2D>().isTrigger = true;
            var crate = prefab.AddComponent<LootableCrate>();
            crate.TimeNeeded = 2f;
            Set(crate, "mySpriteRenderer", prefab.AddComponent<SpriteRenderer>());
            var spawner = Make("LootCrateSpawner", null, typeof(LootCrateSpawner)).GetComponent<LootCrateSpawner>();
            Set(Set(spawner, "cratePrefab", crate), "worldCrateTypes", new[] { spec });
            return spawner;
        }

        /// <summary>Adds a survivor's loot parts to the object: the loot sack, the looting of lootables and the pick-up of loot nearby.</summary>
        static GameObject LootParts(GameObject go)
        {
            foreach (var type in new[] { typeof(LootSack), typeof(CharacterLoot), typeof(LootableProgressLootBehaviour), typeof(PickUpInRadius), typeof(CurrencyLootBehaviour) })
                go.AddComponent(type);
            Set(go.GetComponent<CharacterLoot>(), "lootSack", go.GetComponent<LootSack>());
            var pickUp = go.GetComponent<PickUpInRadius>();
            Set(pickUp, "radius", 4f);
            Set(pickUp, "lootActionRadius", 0.5f);
            Set(pickUp, "moveSpeed", 2f);
            Set(pickUp, "pickUpRate", 0.25f);
            Set(pickUp, "mask", (LayerMask)~0);
            return go;
        }

        /// <summary>The map's houses and the rescue of survivors: a house in each tile of the map's tile bank without a road (its
        /// front, door, feedback and the place where a survivor can wait); the lootable house spawner, which makes lootable houses
        /// (one of the map loot's parts in each) of the generated map's house fronts and may make a secret house of one more; and
        /// the survivor loot spawner: on a rescue mission to a map of the lowest loot level, a survivor of the run's skins waits in
        /// one of the houses far from the truck, found with two food and a weapon of the starting team's list, which goes to the
        /// weapon inventory; the tutorial's first map is such a rescue mission (in the tutorial, houses stand only where marked:
        /// here, all of them).</summary>
        public static void AddSurvivorHouses(Inventory weapons)
        {
            var skins = RunPersistency().Skins;
            foreach (var tile in MapTiles().Where(t => t.Connections.All(c => c.connectionType == ConnectionType.House)))
                SurvivorHouse(tile.transform, skins.Objects<CharacterSkinDefinition>().Last());
            // The tutorial's first map is a rescue mission (its houses are the marked ones).
            foreach (var generator in Get<MapMissionGenerator[]>(RAGameManager.FindInstance().MissionManager, "firstTutorialMissionGenerators"))
                Set(Get<AbstractMissionAdjuster>(generator, "beforeStartModifier"), "forceASurvivorMission", true);

            var parts = Set(ScriptableObject.CreateInstance<DropableItemsList>(), "weightedItems", new[] { new WeightedItem { itemPrefab = MapLootParts.gameObject, weight = 1 } });
            var crate = ScriptableObject.CreateInstance<WorldLootCrateSpecification>();
            Set(Set(Set(crate, "regularList", parts), "minRandomItems", 1), "maxRandomItems", 1);
            Set(Set(Set(crate, "minRareItems", 0), "additionalRareItems", 0), "spawnChance", 1f);
            var house = EngineLoop.CreatePrefab("LootableHouse");
            house.AddComponent<LootableHouse>().TimeNeeded = 2f;
            var houses = Make("LootableHouseSpawner", null, typeof(LootableHouseSpawner)).GetComponent<LootableHouseSpawner>();
            Set(Set(houses, "lootableHousePrefab", house), "worldCrateTypes", new[] { crate });
            Set(Set(houses, "secretLootableHousePrefab", SecretHouse()), "secretCrateSpecification", crate);

            var food = EngineLoop.CreatePrefab("Food");
            food.AddComponent<CircleCollider2D>().radius = 0.2f;
            food.AddComponent<ScrapItem>().CurrencyAmount = new GameBalance.GameEconomyAmount { Food = 1 };
            var rescued = EngineLoop.CreatePrefab("RescuedSurvivor");
            var spawnLoot = rescued.AddComponent<SurvivorSpawnLoot>();
            spawnLoot.AvailableSkins = skins;
            Set(spawnLoot, "possibleInitialWeaponProviders", new[] { Get<AbstractScriptableObjectList>(UnityEngine.Object.FindObjectOfType<InitialSurvivorSpawner>(), "startingWeaponList") });
            Set(spawnLoot, "weaponInventory", weapons);
            var survivors = Make("SurvivorLootSpawner", null, typeof(SurvivorLootSpawner)).GetComponent<SurvivorLootSpawner>();
            Set(Set(survivors, "availableSkins", skins), "foodItem", food);
            Set(survivors, "survivorForLootLevels", new[] { new SurvivorForLootLevel {
                lootLevel = MapLootNiveu.LOWEST, availableSkins = skins, SurvivorPrefab = rescued, numberOfFood = 2 } });
        }

        /// <summary>What a map day holds besides the houses (J18, J19, J23): on each tile with a road, a bin in one corner (a searchable
        /// container the map loot fills), a crate spawn point (an airdrop day's crate lands on one), a spot for a billboard, and a
        /// tree with an apple (one food) or, on the crossing, a grave (one part); the billboard spawner puts a sign on one of the spots
        /// on half the days, and the sign offers the airdrop mission on the next day. The rescue (while the team is not full) and the
        /// airdrop missions join the day's missions (copies of the map mission), and the zombies drop a medkit (heals 5) or a
        /// tombstone (its reward: parts) at a chance.</summary>
        public static void AddMapLootPlaces()
        {
            var missions = RAGameManager.FindInstance().MissionManager;
            MapMissionGenerator Mission(string id, string name, AbstractMissionAdjuster adjuster) =>
                Set(Set(Set(UnityEngine.Object.Instantiate(missions.DefaultMissionGenerators[0]), "missionId", id), "nameKey", name), "beforeStartModifier", adjuster);
            var airdrop = Mission("airdrop", "Missions/Airdrop", ScriptableObject.CreateInstance<AirdropMissionAdjuster>());
            var rescue = Set(Mission("rescue", "Missions/Rescue", ScriptableObject.CreateInstance<RescueMissionAdjuster>()), "availabilityChecker", ScriptableObject.CreateInstance<AvailableUntilMaxSurvivors>());
            Set(missions, "regularMissionGenerators", missions.RegularMissionGenerators.Concat(new[] { rescue, airdrop }).ToArray());

            var food = Get<GameObject>(UnityEngine.Object.FindObjectOfType<SurvivorLootSpawner>(), "foodItem");
            foreach (var tile in MapTiles().Where(t => t.Connections.Any(c => c.connectionType == ConnectionType.Road)).ToArray())
            {
                Lootable<SearchableContainer>(Make("Bin", tile.transform), new Vector3(0.4f, 0.4f, 0f));
                Make("CrateSpawnPoint", tile.transform, typeof(CrateSpawnPoint)).transform.localPosition = new Vector3(2.16f, 2.16f, 0f);
                Make("BillBoardSpawnPoint", tile.transform, typeof(BillBoardSpawnPoint)).transform.localPosition = new Vector3(2.16f, 0.4f, 0f);
                var corner = new Vector3(0.4f, 2.16f, 0f);
                if (tile.Connections.All(c => c.connectionType == ConnectionType.Road))
                    Lootable<LootableGrave>(Make("Grave", tile.transform), corner, MapLootParts.gameObject);
                else
                {
                    var tree = Lootable<LootableTree>(Make("Tree", tile.transform), corner, food);
                    Set(Set(tree, "visualLootHolder", Make("Apple", tree.transform)), "destroyable", Make("Trunk", tree.transform));
                    tree.transform.Find("Trunk").gameObject.SetActive(false);
                }
            }
            var sign = Lootable<LootableSign>(EngineLoop.CreatePrefab("Sign"), Vector3.zero);
            sign.ExtraMission = airdrop;
            var billboards = Make("BillBoardSpawner", null, typeof(BillBoardSpawner)).GetComponent<BillBoardSpawner>();
            Set(Set(Set(billboards, "lootableSigns", new[] { sign }), "mapTopPadding", 1f), "spawnChance", 0.5f);

            var medkit = LootPrefab<HealLoot>("Medkit", (heal, _) => { heal.Amount = 5; return heal; });
            var reward = Set(ScriptableObject.CreateInstance<DropableItemsList>(), "weightedItems", new[] { new WeightedItem { itemPrefab = MapLootParts.gameObject, weight = 1 } });
            var tombstone = LootPrefab<TombstoneReward>("Tombstone", (stone, _) => Set(stone, "dropList", reward));
            foreach (var (drop, chance) in new[] { (medkit.gameObject, 0.1f), (tombstone.gameObject, 0.05f) })
                Set(Set(Set(Make("ZombieDrop", null, typeof(ZombieDropOnDeathManager)).GetComponent<ZombieDropOnDeathManager>(), "prefab", drop), "dropChance", chance), "probabilityString", drop.name);
        }

        /// <summary>Makes the object a lootable of the kind (looted in two seconds) at the position, holding the items: its sprite, and
        /// a trigger the clicks find.</summary>
        static T Lootable<T>(GameObject go, Vector3 position, params GameObject[] items) where T : ProgressLootable
        {
            go.transform.localPosition = position;
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.5f, 0.5f);
            go.AddComponent<SpriteRenderer>();
            var lootable = go.AddComponent<T>();
            lootable.TimeNeeded = 2f;
            lootable.ContainedPrefabs = items;
            return lootable is LootableGrave ? Set(lootable, "mySpriteRenderer", go.GetComponent<SpriteRenderer>()) : lootable;
        }

        /// <summary>The tile prefabs of the map's tile bank.</summary>
        static IEnumerable<TilePrefab> MapTiles() =>
            UnityEngine.Object.FindObjectOfType<MapGeneration.MapGenerationCoordinator>().Settings.priorityLevels
                .SelectMany(l => l.generatorConfigurations).Select(c => c.generator).OfType<MapGeneration.TileMapGenSetting>()
                .SelectMany(s => s.tileBank).SelectMany(g => g.Tiles);

        /// <summary>A house of 2 by 2 in the middle of the tile: its front (the lootable house's place) with the door, its
        /// feedback, and the place where a survivor waits (shown when the survivor loot spawner picks the house); marked for the
        /// tutorial as a house where a survivor of this skin may wait, holding one of the map loot's parts.</summary>
        static void SurvivorHouse(Transform tile, CharacterSkinDefinition tutorialSkin)
        {
            var composite = new GameObject("SurvivorHouse", typeof(RectTransform));
            composite.transform.SetParent(tile, false);
            composite.transform.localPosition = new Vector3(1.28f, 1.28f, 0f);
            ((RectTransform)composite.transform).sizeDelta = new Vector2(2f, 2f);
            composite.AddComponent<MapGeneration.CompositePrefab>();
            var marker = Set(Set(composite.AddComponent<TutorialHouseSpawnMarker>(), "treatAsSurvivorHouse", true), "characterSkin", tutorialSkin);
            Set(marker, "forcedPrefabs", new[] { MapLootParts.gameObject });
            var front = new GameObject("Front", typeof(RectTransform));
            front.transform.SetParent(composite.transform, false);
            front.transform.localPosition = new Vector3(0f, -0.75f, 0f);
            ((RectTransform)front.transform).sizeDelta = new Vector2(2f, 0.5f);
            front.AddComponent<DestroyIfNotFrontFacing>();
            Make("Door", front.transform, typeof(LootableHouseDoorTarget), typeof(SpriteRenderer)).transform.localPosition = new Vector3(0f, -0.25f, 0f);
            var feedback = Make("Feedback", composite.transform, typeof(LootableHouseFeedback)).GetComponent<LootableHouseFeedback>();
            Set(feedback, "helpBanner", Make("HelpBanner", feedback.transform));
            var waiting = Make("SurvivorWaiting", composite.transform);
            var representation = waiting.AddComponent<SurvivorHouseLootRepresentation>();
            Set(Set(representation, "character", Make("Skin", waiting.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()), "houseFeedback", feedback);
            var container = Make("Container", waiting.transform);
            container.SetActive(false);
            Set(Set(representation, "characterContainer", container), "ZombieSpawnsContainer", Make("ZombieSpawns", waiting.transform).transform);
        }

        /// <summary>A secret house: boarded up (one board, broken by one hit), a lootable house inside.</summary>
        static GameObject SecretHouse()
        {
            var prefab = EngineLoop.CreatePrefab("SecretHouse");
            var secret = prefab.AddComponent<SecretLootable>();
            secret.onCompletelyDamaged = new UnityEngine.Events.UnityEvent(); // as the engine makes a serialized event; the team's shots break the boards
            var sound = Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips", new AudioClip[] { null });
            Set(Set(Set(secret, "neededHits", 1), "impactSound", sound), "secretFound", sound);
            Set(secret, "doorBoards", Make("DoorBoards", prefab.transform));
            Set(secret, "blockingboards", new[] { Make("Board", prefab.transform, typeof(SpriteRenderer), typeof(PerspectiveSortOrder)) });
            var inside = Make("House", prefab.transform);
            inside.SetActive(false);
            inside.AddComponent<LootableHouse>().TimeNeeded = 2f;
            Set(secret, "lootableHouse", inside);
            return prefab;
        }

        /// <summary>The map's houses (and the secret house) may also drop, as one rare item at a chance of 0.3 a house, one of
        /// these pickups (prefabs, of one weight each): a weapon of the starting team's list into the base's weapons, a power of
        /// the merchant's into the base's power inventory, a piece of the run's map, or 3 of the basic powers' energy.</summary>
        public static void AddHouseDrops(Inventory weapons)
        {
            var kinds = Get<AbstractScriptableObjectList>(UnityEngine.Object.FindObjectOfType<InitialSurvivorSpawner>(), "startingWeaponList").Objects<WeaponTypeSpecification>();
            var energy = Get<EnergyType>(GameObject.Find("BasicEnergyResetter").GetComponent<EnergyResetter>(), "energyType");
            var drops = new AbstractCurrencyLoot[] { WeaponDrop(weapons, kinds), PowerDrop(PowerInventory, Get<AbstractScriptableObjectList>(MerchantStock, "powerList")),
                MapPieceDrop(RunMapPieces()), EnergyDrop(energy, 3) };
            var rare = Set(ScriptableObject.CreateInstance<DropableItemsList>(), "weightedItems", drops.Select(d => new WeightedItem { itemPrefab = d.gameObject, weight = 1 }).ToArray());
            var spec = Get<WorldLootCrateSpecification[]>(UnityEngine.Object.FindObjectOfType<LootableHouseSpawner>(), "worldCrateTypes")[0];
            Set(Set(spec, "rareList", rare), "additionalRareItems", 1);
        }

        /// <summary>A weapon to pick up (a prefab), of one of these kinds (rolled by rarity), that survivors pick up into the inventory.</summary>
        static LootableWeapon WeaponDrop(Inventory inventory, params WeaponTypeSpecification[] kinds)
        {
            var all = Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", (ScriptableObject[])kinds);
            var filter = Set(Set(ScriptableObject.CreateInstance<WeaponRarityFilter>(), "input", all), "rarityToSearch", kinds[0].Rarity);
            Set(filter, "exclude", new WeaponTypeSpecification[0]);
            return LootPrefab<LootableWeapon>("Weapon", (weapon, sprite) =>
            {
                Set(Set(weapon, "weaponTypeLists", new AbstractScriptableObjectList[] { filter }), "targetInventory", inventory);
                return Set(Set(weapon, "allowCharacterLoot", true), "weaponRenderer", new[] { sprite });
            });
        }

        /// <summary>A special power to pick up (a prefab): one of the list's powers not yet in the inventory goes into it.</summary>
        static LootablePower PowerDrop(Inventory inventory, AbstractScriptableObjectList powers) =>
            LootPrefab<LootablePower>("Power", (power, _) => Set(Set(power, "inventory", inventory), "powerList", powers));

        /// <summary>A piece of the map to the factory (a prefab), counted by the map piece manager when picked up.</summary>
        static LootableMapPiece MapPieceDrop(MapPieceManager pieces) =>
            LootPrefab<LootableMapPiece>("MapPiece", (piece, sprite) => Set(Set(piece, "mapPieceManager", pieces), "mapPieceRenderer", sprite));

        /// <summary>An energy token (a prefab) worth this many tokens of the energy.</summary>
        static EnergyPickUp EnergyDrop(EnergyType energy, int amount) =>
            LootPrefab<EnergyPickUp>("Energy", (token, _) => Set(Set(token, "energyType", energy), "amount", amount));

        /// <summary>An item's prefab: its collider, its sprite and its loot component, set up.</summary>
        static T LootPrefab<T>(string name, Func<T, SpriteRenderer, T> setup) where T : AbstractCurrencyLoot
        {
            var go = EngineLoop.CreatePrefab(name);
            go.AddComponent<CircleCollider2D>().radius = 0.2f;
            var sprite = go.AddComponent<SpriteRenderer>();
            return setup(go.AddComponent<T>(), sprite);
        }
    }
}
