// The tutorial's own parts in the "Game" scene (job J04): the teacher's speech bubbles, and the base tutorials, which the
// teacher's hints drive while the tutorial runs; the help pages' buttons on the map's houses; in the menu, what the tutorial
// must be done for.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The tutorial's parts of the "Game" scene, over the base's canvas (its teacher bubble, food bar, character
        /// info bubble) and the HUD's day bar.</summary>
        static void AddTutorial()
        {
            var baseCanvas = GameObject.Find("BaseUI/Canvas").transform;
            var teacher = Object.FindObjectOfType<TeacherBubble>(true);
            foreach (var side in new[] { "left", "right", "center" })
            {
                var bubble = Ui(side + "SpeechBubble", teacher.transform, typeof(CanvasGroup), typeof(TeacherSpeechBubble)).GetComponent<TeacherSpeechBubble>();
                Set(Set(bubble, "tweenSetting", panelTween), "speechSound", Sound("speech"));
                Set(bubble, "textField", Ui<TextMeshProUGUI>("Text", bubble.transform));
                Set(teacher, side + "SpeechBubble", bubble);
            }
            // The first base: the day counter, the threat counter and the food bar it points at, and the survivor's class in
            // the character info bubble.
            Ui("ClassMarker", baseCanvas.Find("CharacterInfoBubble"), typeof(TutorialSurvivorClassMarker));
            var threat = Fill(Ui("ThreatCounter", baseCanvas, typeof(ZombieThreatDisplay)).GetComponent<ZombieThreatDisplay>());
            var first = Make("FirstBaseTutorial", null, typeof(RectTransform), typeof(FirstBaseTutorial)).GetComponent<FirstBaseTutorial>();
            Set(first, "dayCounter", GameObject.Find("Canvas/DayBar").transform);
            Set(Set(first, "threatCounter", threat.transform), "foodBar", baseCanvas.Find("FoodBalance"));
            AddFirstDayTutorial();
            AddSecondBaseTutorial(baseCanvas);
            AddSecondDayTutorial();
            Make("BusBreakdownTutorial", null, typeof(BusBreakdownTutorial));
            Make("CooldownMarker", Object.FindObjectOfType<SurvivorTruck>().transform, typeof(ParticleSystem), typeof(TruckCooldownMarker));
            AddMapHelp();
        }

        /// <summary>The help pages on the map (past the tutorial), each a help button over a thing there, gone once its page is
        /// read: over each house the looting page's, read once a house is looted (RemoveTutorialOnLooted); over the secret house,
        /// once the looting page is read (EnableWhenTutorialFinished), its own page's; over the final wave's boss, the boss's
        /// page (its key), read once the boss is hit (RemoveTutorialOnDamage).</summary>
        static void AddMapHelp()
        {
            var pages = Get<TutorialList>(Object.FindObjectOfType<TutorialIndexPanel>(true), "tutorialList").Objects<TutorialPage>();
            var loot = System.Array.Find(pages, p => p.TutorialTitle == "tutorials/loot");
            var spawner = Object.FindObjectOfType<LootableHouseSpawner>();
            var house = Get<GameObject>(spawner, "lootableHousePrefab");
            HelpButton(house.transform, loot);
            Set(house.AddComponent<RemoveTutorialOnLooted>(), "tutorial", loot);
            var secret = Get<GameObject>(spawner, "secretLootableHousePrefab");
            var help = HelpButton(secret.transform, TutorialPage("tutorials/secret_house", "tutorials/secret_house_boards"));
            help.SetActive(false);
            Set(Set(secret.AddComponent<EnableWhenTutorialFinished>(), "tutorial", loot), "target", help);
            var room = Get<AbstractFactoryEventRoom[]>(Object.FindObjectOfType<FinalWaveController>(), "rooms")[0];
            var boss = TutorialPage("tutorials/boss", "tutorials/boss_key");
            Set(HelpButton(Get<GameObject>(room, "enemy").transform, boss).AddComponent<RemoveTutorialOnDamage>(), "tutorial", boss);
        }

        /// <summary>A help button over a thing on the map (hidden while the tutorial runs): pressed, the page shows in the tutorial
        /// bubble at the thing's place on screen; gone once the page is read.</summary>
        static GameObject HelpButton(Transform over, TutorialPage page)
        {
            var help = Make("Help", over, typeof(HideIfTutorial));
            var button = Set(Set(help.AddComponent<TutorialButton>(), "tutorial", page), "bubbleOrigin", over);
            Set(button, "useCamSpaceProxy", true).gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(button.HandlePress);
            return help;
        }

        /// <summary>The menu's Daily shows once the tutorial is done (and hides again when it is reset).</summary>
        static void AddMenuTutorialGates(Transform canvas)
        {
            var daily = canvas.Find("Daily").gameObject;
            daily.SetActive(false);
            Set(daily.AddComponent<HideIfTutorialNotCompleted>(), "refreshOnTutorialReset", true);
            daily.SetActive(true);
        }

        /// <summary>The second tutorial day: its objectives (clear the car barricade, loot the burger building) on the second
        /// tutorial mission's adjuster, with its map as the first's, its own tile holding the truck's spawn point, the barricade
        /// (shot away: the team's attack held on it), the burger building with its hint at the door and its fog, and the zombies'
        /// spawn points; SecondDayTutorial (a pistol for a survivor without a weapon), the reviver it sets on, and the day time's
        /// marker in the HUD.</summary>
        static void AddSecondDayTutorial()
        {
            var barricades = Set(Set(ScriptableObject.CreateInstance<CarBarricadeObjective>(), "_id", "tutorial_barricade"), "formattedDescriptionKey", "objectives/tutorial_barricade");
            var burger = Set(Set(ScriptableObject.CreateInstance<BurgerBuildingObjective>(), "_id", "tutorial_burger"), "formattedDescriptionKey", "objectives/tutorial_burger");
            barricades.Quantity = burger.Quantity = 1;
            var day = Make("SecondDayTutorial", null, typeof(SecondDayTutorial)).GetComponent<SecondDayTutorial>();
            var pistol = Get<AbstractScriptableObjectList>(Object.FindObjectOfType<InitialSurvivorSpawner>(), "startingWeaponList").Objects<WeaponTypeSpecification>()[0];
            Set(Set(day, "weaponInventory", WeaponInventory), "fallbackWeaponType", pistol);
            Set(Make("Reviver", null, typeof(Reviver)).GetComponent<Reviver>(), "effectPrefab", EngineLoop.CreatePrefab("Revived"));
            Ui("DayTimeMarker", GameObject.Find("Canvas/GameTime").transform, typeof(TutorialDayTimeMarker));

            var tile = Tile("TutorialBurger", ConnectionType.House, ConnectionType.House);
            var content = Unscaled(tile);
            Set(Make("TruckSpawn", content, typeof(SpawnPoint)).GetComponent<SpawnPoint>(), "prioritySpawnPoint", true).transform.localPosition = new Vector3(0.4f, 0.2f, 0f);
            var barricade = Make("CarBarricade", content, typeof(BoxCollider2D));
            barricade.SetActive(false);
            barricade.transform.localPosition = new Vector3(3.84f, 1.28f, 0f);
            var car = barricade.AddComponent<CarBarricade>();
            Set(Set(car, "graphBounds", barricade.GetComponent<BoxCollider2D>()), "obstacleHolder", Make("Obstacles", barricade.transform).transform);
            var destroyable = Make("Car", barricade.transform, typeof(BoxCollider2D), typeof(DestroyableHouse)).GetComponent<DestroyableHouse>();
            Set(destroyable, "damageImages", new Sprite[0]).onCompletelyDamaged = new UnityEngine.Events.UnityEvent();
            destroyable.onCompletelyDamaged.AddListener(car.RemoveBarricade);
            barricade.SetActive(true);
            var composite = Make("Burger", content, typeof(RectTransform), typeof(MapGeneration.CompositePrefab));
            composite.transform.localPosition = new Vector3(1.28f, 1.28f, 0f);
            var building = Ui("Burger Building", composite.transform, typeof(BurgerBuilding));
            ((RectTransform)building.transform).sizeDelta = new Vector2(2f, 1f);
            Make("LootableHouse", building.transform, typeof(LootableHouse)).GetComponent<LootableHouse>().ContainedPrefabs = new[] { MapLootParts.gameObject };
            Make("Door", building.transform, typeof(LootableHouseDoorTarget)).transform.localPosition = new Vector3(0f, -0.9f, 0f);
            Place(Make("Fog", composite.transform, typeof(RemoveFog)), Vector3.zero).SetActive(false);
            Set(Place(Make("BurgerTrigger", content, typeof(TutorialAreaTrigger)), new Vector3(1.28f, 0.2f, 0f)).GetComponent<TutorialAreaTrigger>(), "type", TutorialAreaTrigger.TutorialTriggerType.BurgerBuilding);
            foreach (var x in new[] { 8f, 10f }) Make("ZombieSpawn", content, typeof(TutorialZombieSpawnMarker)).transform.localPosition = new Vector3(x, 1.28f, 0f);
            TutorialMap("secondTutorialMissionGenerators", new Vector2Int(5, 3), tile, new AbstractObjectiveDefinition[] { barricades, burger });
        }

        /// <summary>The second base: SecondBaseTutorial over the food and parts bars and the base items' slots, and the base's
        /// navigation between its panels (ControllerBaseNavigation: the default view or the panels' view), which the tutorial
        /// sets back to the default view at each hint.</summary>
        static void AddSecondBaseTutorial(Transform baseCanvas)
        {
            var second = Make("SecondBaseTutorial", null, typeof(SecondBaseTutorial)).GetComponent<SecondBaseTutorial>();
            Set(Set(second, "foodBar", baseCanvas.Find("FoodBalance")), "partsBar", baseCanvas.Find("PartsBalance"));
            Set(second, "baseSlotManager", Get<BaseItemSlotManager>(Object.FindObjectOfType<BaseSlotsPanel>(), "baseItemSlotManager"));
            var navigation = Make("ControllerBaseNavigation", baseCanvas.parent);
            navigation.SetActive(false);
            var panels = navigation.AddComponent<ControllerBaseNavigation>();
            Set(Set(panels, "HideOnVieingPanels", Ui("DefaultView", baseCanvas)), "ShowOnVieingPanels", Ui("PanelsView", baseCanvas));
            Set(Set(panels, "navigationGlyphs", new GameObject[0]), "subPanels", new AbstractInventoryPanel[] { Object.FindObjectOfType<WeaponInventoryPanel>(),
                Object.FindObjectOfType<BaseItemInventoryPanel>(), Object.FindObjectOfType<SpecialPowerInventoryPanel>() });
            Set(panels, "panels", new AbstractInventoryPanel[] { Object.FindObjectOfType<SpecialPowerSlotsPanel>(), Object.FindObjectOfType<BaseSlotsPanel>(), Object.FindObjectOfType<CharacterPanel>() });
            navigation.SetActive(true);
        }

        /// <summary>The first tutorial day: its objectives (walk to the marked place, loot the first house) on the first tutorial
        /// mission's adjuster, with its map: five tiles by three, one of them the tutorial's own (the truck's spawn point, the
        /// target place, a house that is no survivor's, standing there from the start for the objective to find, and the
        /// airstrike's tree, a hint at the house's door: the last two lift the fog when the teacher points at them), a house of a
        /// survivor further off, and streets between; FirstDayTutorial and a back-to-truck button on
        /// the truck, which the tutorial frees once the objectives are done.</summary>
        static void AddFirstDayTutorial()
        {
            var move = Set(Set(ScriptableObject.CreateInstance<MoveToAreaObjective>(), "_id", "tutorial_move"), "formattedDescriptionKey", "objectives/tutorial_move");
            var loot = Set(Set(ScriptableObject.CreateInstance<ProgressLootableObjective>(), "_id", "tutorial_loot"), "formattedDescriptionKey", "objectives/tutorial_loot_house");
            Set(loot, "definer", ScriptableObject.CreateInstance<LootableHouseDefiner>());
            move.Quantity = loot.Quantity = 1;
            var day = Make("FirstDayTutorial", null, typeof(FirstDayTutorial)).GetComponent<FirstDayTutorial>();
            Set(Set(day, "moveToPositionObjective", move), "lootFirstHouseObjective", loot);

            var tile = Tile("TutorialHouse", ConnectionType.House, ConnectionType.House);
            var content = Unscaled(tile);
            SurvivorHouse(content, null);
            Set(tile.GetComponentInChildren<TutorialHouseSpawnMarker>(), "treatAsSurvivorHouse", false);
            var front = tile.GetComponentInChildren<DestroyIfNotFrontFacing>().transform;
            Object.DestroyImmediate(front.GetComponent<DestroyIfNotFrontFacing>()); // no house spawner's place
            // The house (looted in 2 seconds, as the map's houses) holds, besides parts, the run's first power and item (which the
            // provider gives no tutorial run; the second base has the player equip them).
            var power = PowerDrop(PowerInventory, Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", new ScriptableObject[] { Power("heal") }));
            var item = LootPrefab<DropableRareItem>("Item", (drop, _) => Set(Set(drop, "inventory", BaseItemInventory), "forcedItems", new[] { BaseItem("medkit") }));
            var house = Make("LootableHouse", front, typeof(LootableHouse)).GetComponent<LootableHouse>();
            house.ContainedPrefabs = new[] { MapLootParts.gameObject, power.gameObject, item.gameObject };
            house.TimeNeeded = 2f;
            Set(Make("TruckSpawn", content, typeof(SpawnPoint)).GetComponent<SpawnPoint>(), "prioritySpawnPoint", true).transform.localPosition = new Vector3(0.4f, 0.2f, 0f);
            var area = Place(Make("TargetArea", content, typeof(TargetArea), typeof(RemoveFog)), new Vector3(6.4f, 1.28f, 0f));
            var tree = Place(Make("AirstrikeTree", content, typeof(TutorialAirstrikeTreeMarker), typeof(RemoveFog)), new Vector3(3.84f, 0.2f, 0f));
            foreach (var fog in new[] { area, tree }) fog.GetComponent<RemoveFog>().enabled = false;
            Set(Place(Make("AirstrikeTrigger", content, typeof(TutorialAreaTrigger)), new Vector3(1.28f, 0.2f, 0f)).GetComponent<TutorialAreaTrigger>(), "type", TutorialAreaTrigger.TutorialTriggerType.AirstrikeTrees);
            TutorialMap("firstTutorialMissionGenerators", new Vector2Int(5, 3), tile, new AbstractObjectiveDefinition[] { move, loot });

            var truck = Object.FindObjectOfType<SurvivorTruck>().transform;
            var button = Make("BackToTruckButton", truck, typeof(CanvasGroup), typeof(UnityEngine.UI.Button), typeof(BackToTruckButton)).GetComponent<BackToTruckButton>();
            Set(Set(button, "button", button.GetComponent<UnityEngine.UI.Button>()), "canvasGroup", button.GetComponent<CanvasGroup>());
            button.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(button.HandlePressFromSelf);
        }

        /// <summary>A child of a tutorial tile that holds its parts at their drawn size, the map's scale undone: the tutorial's
        /// distances (the team's reach at the barricade, the zombies' walk) stay as the tutorial has them.</summary>
        static Transform Unscaled(TilePrefab tile)
        {
            var content = Make("Content", tile.transform).transform;
            content.localScale = Vector3.one / MapScale;
            return content;
        }

        /// <summary>A trigger (a kinematic body, so that the team walking in is reported) at the position, under the tile.</summary>
        static GameObject Place(GameObject go, Vector3 position)
        {
            go.transform.localPosition = position;
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            return go;
        }

        /// <summary>A tutorial mission's map, set on its adjuster: of this size, the tutorial tile at the left end of the middle row
        /// (its truck's spawn point the map's first) and a survivor's house (the scene's house tile) at the right end, streets of the
        /// scene's other tiles around; and the day's objectives.</summary>
        static void TutorialMap(string generators, Vector2Int size, TilePrefab tile, AbstractObjectiveDefinition[] objectives)
        {
            var scene = MapTiles().ToArray();
            var tiles = Object.Instantiate(Object.FindObjectOfType<MapGeneration.MapGenerationCoordinator>().Settings.priorityLevels[0].generatorConfigurations[0].generator as MapGeneration.TileMapGenSetting);
            tiles.tileBank = new List<TilePrefabGroup> { new TilePrefabGroup { Tiles = scene.Where(t => t.name != "Block").ToList() } };
            ForcedTile Forced(TilePrefab prefab, Vector2 origin) => new ForcedTile { origin = origin, tilePrefab = Set(ScriptableObject.CreateInstance<FirstPassTile>(), "SubTiles",
                new List<FirstPassSubTile> { new FirstPassSubTile { tilePrefab = prefab } }) };
            tiles.forcedTiles = new[] { Forced(tile, new Vector2(0f, 1f)), Forced(scene.First(t => t.name == "Block"), new Vector2(size.x - 1, 1f)) };
            foreach (var generator in Get<MapMissionGenerator[]>(RAGameManager.FindInstance().MissionManager, generators))
            {
                var adjuster = Get<TutorialMissionAdjuster>(generator, "beforeStartModifier");
                Set(Set(adjuster, "mapGenSettings", tiles), "missionSize", size);
                Set(adjuster, "Objectives", Set(ScriptableObject.CreateInstance<ObjectiveList>(), "objectives", objectives));
            }
        }
    }
}
