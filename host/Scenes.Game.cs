// The "Game" scene: the base and the map of a run.
using System;
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.SaveX;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The "Game" scene: the starting team, the map, the truck, the base HUD and the game manager (its missions,
        /// saving, run rating and day length).</summary>
        static void BuildGame()
        {
            Physics2D.gravity = Vector2.zero;
            Make("SingletonLookup", null, typeof(SingletonLookup));
            Make("GraphUpdateManager", null, typeof(GraphUpdateManager));
            Make("FinalWaveController", null, typeof(FinalWaveController));
            Make("ExtraMissionManager", null, typeof(ExtraMissionManager));
            AddLoadingScreen();

            var survivorSpawn = Make("SurvivorSpawn", null).transform;
            var survivors = Make("SurvivorManager", null, typeof(SurvivorManager)).GetComponent<SurvivorManager>();
            Set(survivors, "spawnpoints", new[] { survivorSpawn });
            Set(survivors, "characterPrefab", CharacterPrefab());
            Make("GUIStateManager", null, typeof(GUIStateManager));
            Make("InputInformation", null, typeof(InputInformation));
            AddPadNavigation(); // J54: the event system's input module for a pad or the keys, the default-button selector
            Make("PauseManager", null, typeof(PauseManager));
            Make("SpecialPowerSlotManager", null, typeof(SpecialPowerSlotManager));

            BuildMap();
            AddPathfinding();

            var save = ScriptableObject.CreateInstance<SaveGameManager>(); // its sub-persisters joined below, with the run's parts
            var weapons = ScriptableObject.CreateInstance<Inventory>();
            AddStartingTeam(save, survivors, weapons);
            AddBaseHud(weapons);
            AddTruck();

            // The squad's hold-to-direct control and the basic powers (the airstrike), on the scene's camera and input.
            AddSquadControl();
            AddBasicPowers();
            AddExplosionShake(); // J50: the airstrike's explosions shake the camera while screen shake is on
            // The Twitch chat client and the viewers' vote over the mission selection panel.
            AddTwitchVoting(GameObject.Find("Canvas").transform);
            // J52, J53: the base's TV (once a day) and the rate-us prompt.
            AddGamePlatform(GameObject.Find("Canvas").transform);
            // The merchant's shop, panel and purchase prompt (the vending machines' stock).
            AddMerchant();
            AddItemKinds(); // J31: the base items of the game's item parts, in the merchant's stock
            AddWeaponMods(); // J30: the mods the starting team's and the merchant's weapon kinds roll
            // The map loot: the looter a click sends, and 3 parts a day in the map's containers.
            AddMapLoot(3);

            // The run's parts of the save (its weapons of the starting and the merchant's kinds, the days' store of the base
            // items and powers a run finds), joined before the game manager wakes and loads the save.
            var medkit = Medkit();
            var medkitPlus = (BaseItemDefinition)medkit.Upgrade;
            var dice = Power("dice");
            var mapPowers = MapPowerIds.Select(Power).ToArray();
            var startingKinds = Get<AbstractScriptableObjectList>(UnityEngine.Object.FindObjectOfType<InitialSurvivorSpawner>(true), "startingWeaponList");
            ScriptableObject[] Stock(string list) => Get<AbstractScriptableObjectList>(MerchantStock, list).Objects<ScriptableObject>();
            var saved = RunSaves(weapons, startingKinds.Objects<ScriptableObject>().Concat(Get<AbstractScriptableObjectList[]>(MerchantStock, "weaponLists")[0].Objects<ScriptableObject>()).ToArray(),
                Stock("itemList").Concat(new[] { medkit, medkitPlus }).ToArray(),
                Stock("powerList").Concat(mapPowers.Append(dice).SelectMany(p => new[] { p, (ScriptableObject)p.Upgrade })).ToArray());

            // The encyclopedia's states (the achievements unlock their entries) and the skins' are the menu's.
            Set(save, "subPersisterProviders", new ScriptableObject[] { RunPersistency(), SpecializationProgress() }.Concat(saved).Concat(new ScriptableObject[] { EncyclopediaStates, SkinUnlocks }).ToArray());

            AddFightPieces(); // the kill observer, which the run rater's kills find as the game manager wakes
            Make("MissionBasedObjectiveSysten", null, typeof(MissionBasedObjectiveSysten)); // the day's objectives, which its objectives find
            var manager = Make("GameManager", null);
            manager.SetActive(false);
            var game = manager.AddComponent<RAGameManager>();
            Set(game, "missionManager", Missions());
            Set(game, "saveGameManager", save);
            Set(game, "runPersistency", RunPersistency());
            var runRater = RunRating(Difficulties.Objects<Difficulty>()[1]);
            Set(game, "runRater", runRater);
            AddLeaderboardManager(runRater); // J05: the run's score to the day's board
            Set(game, "timeUntilNight", 60f);
            Set(game, "nightWaveTickInterval", 10f);
            manager.SetActive(true);
            AddDayHud();

            // The base's prestige (first year 5 parts) and the run's day summary (it watches the game manager's missions).
            AddPrestige(null, 5);
            AddDaySummary(null, weapons);
            // The day's objectives' panel (the day's objectives come with the map's houses).
            AddDayObjectiveSystem();
            // J47: the meta objective slots' compact status and overview.
            AddObjectiveSystem(GameObject.Find("Canvas").transform);
            // The event missions of the three tiers: a rest day (+2 maximum health) and a training day (+1 level), repair and
            // upgrade days, a weapon upgrade and a training day to the top rank.
            AddEventMissions(maxHpBuff: 2, levels: 1, weapons);
            // The airdrop days' crate drops: crates of three of the map loot's parts, on the map's crate spawn points.
            AddCrateDrops(MapLootParts.gameObject);
            // The night missions (one mission of one star) under the HUD's canvas, with the reward overlay.
            AddNightMissions(GameObject.Find("Canvas").transform);
            // J14, J15, J16: the day's zombies (the kinds a run meets by threat) and the map missions' threat and day events.
            var dayEvents = AddZombies();
            // J21: the base's slot machine of day events (the day-event manager finds the game manager): its reels hold a blank
            // event and the day events.
            AddSlotMachine(dayEvents.Prepend(Set(ScriptableObject.CreateInstance<BlankEvent>(), "_id", "blank")).ToArray());
            CountKills(runRater);
            AddZombieEntries(); // J44: the kills unlock their kinds of zombie in the encyclopedia
            // J30-J33: the base's panels over the scene's team (its weapons, the survivors' portraits, upgrades with food, the
            // leader and its boosts), the medkit's base item slots, and two power slots (the dice drawing among the powers with
            // an effect on the map).
            AddBase(LeaderBoosts(weapons), BaseItems(medkit, medkitPlus), PowerSlots(2, dice, mapPowers));
            AddRunKit(save); // J02, J05: a new run's initial power and item (the specialization's or the day's), equipped
            // J26: the end of a run: the end-game panel, its rating panel and the experience rewarder, over the scene's run rater.
            AddEndGame(GameObject.Find("Canvas").transform, runRater, save);
            // J21, J23: the map's houses with the rescue of survivors (a weapon of the starting list into the base's weapons) and
            // the vending machines of the merchant's stock, placed on the generated map by their spawners.
            AddSurvivorHouses(weapons);
            AddVendingMachines(MerchantStock);
            AddHouseObjectives(); // J22: the day's objectives of looting the map's houses and rescuing survivors
            // J27: the final wave: its mission (offered once the run holds four map pieces) and the factory's two rooms, put
            // once the map is made inside from the map's survivor spawn point: beside the truck (the first) and further in (the second).
            AddFactory(new Vector3(0f, 3.5f, 0f), new Vector3(0f, 7f, 0f));
            // J19: the map's houses may also drop a weapon of the starting list, a power of the merchant's, a map piece or energy.
            AddHouseDrops(weapons);
            // J18, J19, J23: the map's bins, crate spawn points, billboards, trees and graves, the rescue and airdrop missions, the zombies' drops.
            AddMapLootPlaces();
            AddItemEffects(weapons); // J31: the base items' parts, their equip effects and feedback
            // J06: the pause menu (settings, help pages, back to the menu, quit), the temporary pause and the speed toggles.
            AddPause(GameObject.Find("Canvas").transform);
            // J04: the tutorial's parts (the teacher's hints, the base and day tutorials, their map pieces).
            AddTutorial();
            // J54: a pad's looting, airstrike and slot powers at the view's middle, its loot glyph, its start at the base.
            AddPadControls();
            AddScreenReadouts(); // J44, J51: the mission vote's readouts, the encyclopedia's unlocks
            AddRunModifiers(); // J02, J41: the run modifiers the specializations have opened act on the scene's parts
            // The HUD's info bubbles, readouts and visibility rules (Scenes.Hud.cs).
            AddHud(weapons);
            AddMedikitSpawner(); // J31: the base item dropping medkits where the portraits' heal acts
        }

        /// <summary>The character prefab SurvivorManager instantiates for each survivor: its collider, path, the handlers of
        /// its targets (the truck to flee to, the squad's regroup token, the enemies it fights, looking for them on the scene's
        /// layers), the auto-fight at enemies in reach, the line to its target, the attack executer, rank and emotes, and loot parts.</summary>
        static GameObject CharacterPrefab()
        {
            var prefab = EngineLoop.CreatePrefab("Character");
            prefab.layer = SurvivorLayer; // out of the survivors' sight checks: a survivor does not block another's shots
            prefab.AddComponent<CircleCollider2D>().radius = 0.3f;
            prefab.AddComponent<Pathfinding.AIPathDD>();
            prefab.AddComponent<FleeToBaseHandler>();
            prefab.AddComponent<SquadMovementHandler>();
            Make("Sprite", prefab.transform, typeof(SpriteRenderer)); // the portrait the night missions' buttons show
            var muzzle = Make("Muzzle", prefab.transform, typeof(ParticleSystem));
            Set(Set(prefab.AddComponent<FightHandler>(), "muzzleTransform", muzzle.transform), "sightCheckLayerMask", (LayerMask)1);
            Set(prefab.AddComponent<AutoFightController>(), "targetLayer", (LayerMask)1);
            var line = Make("Line", prefab.transform, typeof(LineRenderer));
            Set(line.AddComponent<LineToTarget>(), "lineRenderer", line.GetComponent<LineRenderer>());
            Set(prefab.AddComponent<AttackExecuter>(), "muzzleFlash", muzzle.GetComponent<ParticleSystem>());
            Set(prefab.AddComponent<CharacterBehaviour>(), "targetLayers", (LayerMask)(1 | 1 << SquadTokenLayer));
            AddRankAndEmotes(prefab);
            LootParts(prefab); // the team loots what it is sent to (a house, a machine, a container)
            AddHealthBar(prefab); // J50: sized by the health-bar display setting
            AddItemParts(prefab); // J31: the base items' parts on each survivor
            AddSurvivorHud(prefab); // J15: its ammo and its reloading bubble
            return prefab;
        }

        /// <summary>The rarity of the starting team's pistols.</summary>
        static Rarity StarterRarity;

        /// <summary>The starting team: InitialSurvivorSpawner with the run persister's skins of a skill each (the first for the tutorial), two
        /// survivors, and a pistol for each from the start weapon list (a kind of one mod, AddWeaponMods).</summary>
        static void AddStartingTeam(SaveGameManager save, SurvivorManager survivors, Inventory weapons)
        {
            var skinList = RunPersistency().Skins;
            var skins = skinList.Objects<CharacterSkinDefinition>();

            var pistol = Weapon("pistol"); // its name's term: weapons/pistol
            var pistolType = Set(Set(ScriptableObject.CreateInstance<WeaponTypeSpecification>(), "weaponType", pistol), "numOfModifiers", 1);
            pistolType.__SetGUID("pistol");
            Set(pistolType, "rarity", StarterRarity = ScriptableObject.CreateInstance<Rarity>());
            StarterRarity.name = "Common";
            Set(StarterRarity, "lootNiveuAdjustments", new Rarity.LootNiveuRelativeChanceAdjustment[0]);

            var spawner = Make("InitialSurvivorSpawner", null);
            spawner.SetActive(false);
            var initial = spawner.AddComponent<InitialSurvivorSpawner>();
            Set(initial, "saveGameManager", save);
            Set(initial, "availableSkins", skinList);
            Set(initial, "initialSurvivorCount", 2);
            Set(initial, "startingWeaponList", Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", new ScriptableObject[] { pistolType }));
            Set(initial, "weaponInventory", weapons);
            Set(initial, "survivorManager", survivors);
            Set(initial, "skinUnlockPersistency", SkinUnlocks); // the start skin chosen in the menu's encyclopedia
            Set(initial, "tutorialSkins", new[] { skins[0] });
            spawner.SetActive(true);
        }

        /// <summary>The base HUD: the start button (its warning about unequipped survivors, its start Button) and the
        /// missions panel that mission selection opens, with a mission card prefab.</summary>
        static void AddBaseHud(Inventory weapons)
        {
            var canvas = Make("Canvas", null, typeof(Canvas));
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;

            var startRoot = Make("Base", canvas.transform);
            startRoot.SetActive(false);
            var content = Make("Start", startRoot.transform, typeof(RectTransform), typeof(Button));
            var warning = startRoot.AddComponent<UnequippedWarning>();
            Set(warning, "weaponInventory", weapons);
            Set(warning, "baseItemInventory", ScriptableObject.CreateInstance<Inventory>());
            Set(warning, "specialPowerInventory", ScriptableObject.CreateInstance<Inventory>());
            Set(warning, "baseItemSlotManager", ScriptableObject.CreateInstance<BaseItemSlotManager>());
            var start = startRoot.AddComponent<StartButton>();
            Set(start, "Content", content);
            Set(start, "startButtons", new[] { content.GetComponent<Button>() });
            content.GetComponent<Button>().onClick.AddListener(start.HandleFirstWaveStart);
            startRoot.SetActive(true);

            var panel = Make("Missions", canvas.transform, typeof(RectTransform), typeof(CanvasGroup), typeof(HorizontalLayoutGroup));
            panel.SetActive(false);
            var cards = Make("Cards", panel.transform, typeof(RectTransform)).transform;
            var pointer = Make("Pointer", canvas.transform, typeof(CanvasGroup)).AddComponent<MissionPointer>();
            Set(pointer, "canvasGroup", pointer.GetComponent<CanvasGroup>());
            Set(pointer, "hiddenPosition", Make("Hidden", canvas.transform).transform);
            var missions = panel.AddComponent<MissionsPanel>();
            Set(missions, "canvasGroup", panel.GetComponent<CanvasGroup>());
            Set(missions, "tweenSetting", tween);
            Set(missions, "layout", panel.GetComponent<HorizontalLayoutGroup>());
            Set(missions, "pointer", pointer);
            Set(missions, "content", cards);
            Set(missions, "itemPrefab", MissionCardPrefab());
            AddCloseButton(missions, panel.transform); // back to the base without a mission
            panel.SetActive(true);
        }

        /// <summary>The day's HUD under the canvas: the time display (the day's remaining time, then the night's, and the sun
        /// and moon bar), the day bar with its day numbers, and the base's gate (closed on the first night).</summary>
        static void AddDayHud()
        {
            var canvas = GameObject.Find("Canvas").transform;
            var time = Make("GameTime", canvas).AddComponent<GameTimeDisplay>();
            Set(time, "waveTime", Make("WaveTime", time.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>());
            Set(Set(time, "daytimeColor", Color.white), "nighttimeColor", Color.red);
            Set(time, "sunMoonBar", Make("SunMoonBar", time.transform, typeof(RectTransform)).AddComponent<SunMoonBar>());
            var dayBar = Make("DayBar", canvas, typeof(RectTransform));
            dayBar.SetActive(false);
            Set(dayBar.AddComponent<DayBar>(), "numberPrefab", EngineLoop.CreatePrefab("DayNumber").AddComponent<TMPro.TextMeshProUGUI>());
            Set(Set(dayBar.GetComponent<DayBar>(), "content", Make("Numbers", dayBar.transform).transform), "numberWidth", 40f);
            dayBar.SetActive(true);
            var gate = Make("Gate", null).AddComponent<GateController>();
            Set(gate, "gate", Make("Door", gate.transform).transform);
            var open = Make("Open", gate.transform).transform;
            open.localPosition = new Vector3(0f, 2f, 0f);
            Set(Set(gate, "closedTarget", Make("Closed", gate.transform).transform), "openTarget", open);
        }

        /// <summary>A mission card: its button selects it; title, picture, stat bars, colours by threat, vote field.</summary>
        static MissionCard MissionCardPrefab()
        {
            var prefab = EngineLoop.CreatePrefab("MissionCard");
            prefab.AddComponent<RectTransform>();
            var card = prefab.AddComponent<MissionCard>();
            card.MyButton = prefab.AddComponent<Button>();
            card.MyButton.onClick.AddListener(card.TryToSelect);
            card.bubbleAnchorPoint = Make("Anchor", prefab.transform).transform;
            Set(card, "canvasGroup", prefab.AddComponent<CanvasGroup>());
            Set(card, "tweenTransform", Make("Body", prefab.transform).transform);
            Set(card, "tweenStartPosition", Make("From", prefab.transform).transform);
            Set(card, "maxOffsetReference", Make("Offset", prefab.transform).transform);
            Set(card, "cardPositionDuration", 0.3f);
            Set(card, "cardAlphaDuration", 0.3f);
            Set(card, "missionTitleField", Make("Title", prefab.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>());
            Set(card, "descriptionField", Make("Description", prefab.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>());
            Set(card, "missionImageField", Make("Picture", prefab.transform, typeof(Image)).GetComponent<Image>());
            Set(card, "cardBackground", prefab.AddComponent<Image>());
            Set(card, "statsObject", Make("Stats", prefab.transform));
            foreach (var bar in new[] { "sizeBar", "lootBar", "difficultyBar" })
            {
                var stat = Make(bar, prefab.transform).AddComponent<MissionCardStatBar>();
                var dots = new Image[5]; // a dot a level (of threat, loot, size)
                for (int i = 0; i < dots.Length; i++) dots[i] = Make("Dot", stat.transform, typeof(Image)).GetComponent<Image>();
                Set(stat, "DotFills", dots);
                Set(card, bar, stat);
            }
            Set(card, "defaultColor", Color.white);
            Set(card, "rareColor", Color.yellow);
            Set(card, "difficultyColors", new[] { Color.green, Color.yellow, new Color(1f, 0.5f, 0f), Color.red, Color.magenta });
            var votes = Make("Votes", prefab.transform);
            Set(card, "voteObject", votes);
            Set(card, "voteField", votes.AddComponent<TMPro.TextMeshProUGUI>());
            return card;
        }

        /// <summary>The day's missions: plain map missions, their maps of normal size or bigger (on a smaller one no house or road
        /// stands far enough from the truck for a rescued survivor or a vending machine).</summary>
        static MissionSelectionManager Missions()
        {
            var lootLevels = Set(ScriptableObject.CreateInstance<LootLevelProgression>(), "weightsForProgression", new[] {
                new LootLevelWeightForProgression { forProgression = 0f, weightedLootLevels = new[] { new WeightedLootLevel { Weight = 1, lootlevel = MapLootNiveu.LOWEST } } } });
            var generator = ScriptableObject.CreateInstance<MapMissionGenerator>();
            Set(generator, "missionId", "map");
            Set(generator, "nameKey", "Missions/Map");
            Set(generator, "potentialPictures", new Sprite[] { null });
            Set(generator, "unsupportedMapSizes", new[] { MapSize.SMALLEST, MapSize.SMALL });
            Set(generator, "lootLevelProgression", lootLevels);
            Set(generator, "rareChance", 0f);
            Set(Set(generator, "minThreatLevel", MapThreatLevel.BABY), "maxThreatLevel", MapThreatLevel.BABY);
            Set(Set(generator, "minLootNiveu", MapLootNiveu.LOWEST), "maxLootNiveu", MapLootNiveu.LOWEST);

            // The tutorial's first days: the same map missions, each moving the tutorial on to its map.
            var firstTutorial = UnityEngine.Object.Instantiate(generator);
            Set(firstTutorial, "beforeStartModifier", Set(ScriptableObject.CreateInstance<TutorialMissionAdjuster>(), "forcedState", TutorialState.FirstMap));
            var secondTutorial = UnityEngine.Object.Instantiate(generator);
            Set(secondTutorial, "beforeStartModifier", Set(ScriptableObject.CreateInstance<TutorialMissionAdjuster>(), "forcedState", TutorialState.SecondMap));

            var missions = ScriptableObject.CreateInstance<MissionSelectionManager>();
            Set(missions, "defaultMissionGenerators", new[] { generator });
            Set(missions, "regularMissionGenerators", new MapMissionGenerator[0]);
            Set(missions, "eventMissionGenerators", new GenericEventMissionGenerator[0]);
            Set(missions, "firstTutorialMissionGenerators", new[] { firstTutorial });
            Set(missions, "secondTutorialMissionGenerators", new[] { secondTutorial });
            Set(missions, "mapPieceManager", RunMapPieces());
            return missions;
        }

        /// <summary>The map: a coordinator with one tile map generator and a bank of four street tiles, then (where none of them
        /// fits between its neighbours) the street ends and corners: a tile of each other mix of road and house sides; four
        /// blocks of houses are placed first, anywhere on the map. A mission of no size in tiles (the final wave) gets a map of
        /// 5 by 5 tiles, deep enough from any edge for the factory's two rooms. The finished map is scaled by MapScale.</summary>
        static void BuildMap()
        {
            var tiles = new List<TilePrefab> {
                Tile("Cross", ConnectionType.Road, ConnectionType.Road),
                Tile("Vert", ConnectionType.Road, ConnectionType.House),
                Tile("Horiz", ConnectionType.House, ConnectionType.Road),
                Tile("Block", ConnectionType.House, ConnectionType.House),
            };
            var ends = new List<TilePrefab>();
            ConnectionType Side(int mix, int side) => (mix >> side & 1) == 1 ? ConnectionType.Road : ConnectionType.House;
            for (int mix = 0; mix < 16; mix++)
                if (Side(mix, 0) != Side(mix, 1) || Side(mix, 2) != Side(mix, 3))
                    ends.Add(Tile("End" + mix, Side(mix, 0), Side(mix, 1), Side(mix, 2), Side(mix, 3)));
            var tileMap = ScriptableObject.CreateInstance<TileMapGenSetting>();
            tileMap.forcedTiles = new ForcedTile[0];
            var house = ScriptableObject.CreateInstance<FirstPassTile>();
            house.SubTiles.Add(new FirstPassSubTile { tilePrefab = tiles[3] });
            tileMap.firstPasses = new[] { new FirstPassPackage { GenerationCount = 4, possibleTiles = { house } } };
            tileMap.tileBank = new List<TilePrefabGroup> { new TilePrefabGroup { Tiles = tiles }, new TilePrefabGroup { Tiles = ends } };
            tileMap.TileSize = new Vector2(2.56f, 2.56f);
            tileMap.finalScale = MapScale;
            tileMap.GenerateEdgeTiles = true;

            var settings = ScriptableObject.CreateInstance<MapGenerationSettings>();
            settings.minWidth = settings.maxWidth = settings.minHeight = settings.maxHeight = 5;
            var level = new PriorityLevel();
            level.generatorConfigurations.Add(new PriorityLevel.GeneratorConfiguration { generator = tileMap, weight = 1 });
            settings.priorityLevels = new[] { level };

            var map = new GameObject("Map", typeof(RectTransform));
            map.SetActive(false);
            var coordinator = map.AddComponent<MapGenerationCoordinator>();
            Set(coordinator, "settings", settings);
            Set(coordinator, "postProcessingGenerators", new MonoBehaviour[0]);
            Set(coordinator, "finalScaling", MapScale);
            Set(coordinator, "placementLayerMask", (LayerMask)1);
            map.SetActive(true);
            Make("TileMap", null, typeof(TileMapGenerator));
            Make("AdjustMapToMission", null, typeof(AdjustMapToMission));
        }

        /// <summary>The pathfinding (the tutorial's barricade updates it too), of grid graphs of nodes of half a unit before the
        /// map's scaling: the base's (0), over the base above the map's top left corner and half a node clear of the map's top
        /// edge (where the truck may enter the map, so that its entry lies on the map's graph), and the map's (1), resized to
        /// each map made (AStarGraphResizer); scanned once a map is done (GraphUpdateManager).</summary>
        static void AddPathfinding()
        {
            var pathfinding = Make("Pathfinding", null);
            pathfinding.SetActive(false);
            var astar = pathfinding.AddComponent<AstarPath>();
            foreach (var center in new[] { new Vector3(0f, 8.5f, 0f), Vector3.zero })
            {
                var graph = (Pathfinding.GridGraph)astar.data.AddGraph(typeof(Pathfinding.GridGraph));
                graph.rotation = new Vector3(-90f, 0f, 0f); // the grid on the map's plane
                graph.center = center;
                graph.SetDimensions(32, 16, 0.5f * MapScale);
            }
            Set(pathfinding.AddComponent<AStarGraphResizer>(), "mapGraphIndex", 1);
            pathfinding.SetActive(true);
        }

        /// <summary>The scale of the finished map (its tiles and the coordinator's bounds): a tile of 2.56 units drawn at 5.12, so
        /// that a map of normal size holds houses and roads more than 10 units from the truck (a rescued survivor's house, a
        /// vending machine).</summary>
        const float MapScale = 2f;

        /// <summary>Has each map, once made and scaled (after the tile map's own handler), call <paramref name="place"/> with the
        /// map's survivor spawn point.</summary>
        static void OnMapMade(Action<Transform> place)
        {
            var coordinator = UnityEngine.Object.FindObjectOfType<MapGenerationCoordinator>();
            coordinator.SurvivorSpawnDetermined += spawn =>
            {
                void Made() { coordinator.MapDoneLoading -= Made; place(spawn); }
                coordinator.MapDoneLoading += Made;
            };
        }

        /// <summary>A tile prefab of these up/down and left/right connections (see the other overload).</summary>
        static TilePrefab Tile(string name, ConnectionType vertical, ConnectionType horizontal) => Tile(name, vertical, vertical, horizontal, horizontal);

        /// <summary>A tile prefab: its up, down, left and right connections, a spawn point in the middle of each edge, facing into
        /// the tile (the truck drives in along it; a zombie spawn is pushed back out against it).</summary>
        static TilePrefab Tile(string name, ConnectionType up, ConnectionType down, ConnectionType left, ConnectionType right)
        {
            var prefab = EngineLoop.CreatePrefab(name);
            var tile = prefab.AddComponent<TilePrefab>();
            tile.Connections = new List<ConnectionSpecification> {
                new ConnectionSpecification(up, Direction.Up), new ConnectionSpecification(down, Direction.Down),
                new ConnectionSpecification(left, Direction.Left), new ConnectionSpecification(right, Direction.Right) };
            tile.joiners = new List<TileJoiner>();
            foreach (var (position, facing) in new[] { (new Vector2(0f, 1.28f), -90f), (new Vector2(2.56f, 1.28f), 90f), (new Vector2(1.28f, 0f), 0f), (new Vector2(1.28f, 2.56f), 180f) })
            {
                var point = Make("SpawnPoint", prefab.transform, typeof(SpawnPoint)).transform;
                point.localPosition = position;
                point.localRotation = Quaternion.Euler(0f, 0f, facing);
            }
            return tile;
        }
    }
}
