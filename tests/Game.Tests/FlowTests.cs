// Jobs J04, J12: the tutorial run, and the truck's drive out to the map and back.
using System.Linq;
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class FlowTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>From the menu of a fresh session: New Run, through the cutscene, into the base of the "Game" scene.</summary>
    static void NewRunFromMenu()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        // No Daily before the tutorial is done (J02); a pad going down the menu's column from New Run skips it (J54).
        Assert.False(World.Find("Canvas/Daily").activeSelf);
        World.Type("pad UIVertical 0", "step 0.1", "pad UIVertical -1", "pad UIVertical 0");
        Assert.Same(World.Find("Canvas/Encyclopedia Button"), UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        World.Type("press Canvas/New Run", "step 10");
        Assert.Equal(Host.Scenes.Game, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>At the base: the start button, then the first mission card; returns the mission chosen.</summary>
    static IMission ChooseFirstMission()
    {
        World.Type("press Canvas/Base/Start", "step 1");
        var card = World.Find("Canvas/Missions/Cards").GetComponentsInChildren<MissionCard>().First();
        World.Type("press " + World.PathOf(card.gameObject), "step 0.5");
        return card.Mission;
    }

    /// <summary>Clicks the teacher's hint away this many times (a hint takes its click once it is said); returns what the
    /// teacher's bubble shows then.</summary>
    static string Hints(int clicks, string bubble = "BaseUI/Canvas/TeacherBubble")
    {
        for (int i = 0; i < clicks; i++) World.Type("action UISubmit", "step 2");
        return World.Type("show " + bubble);
    }

    /// <summary>Waits until the teacher has said the hint of this key, then clicks it away.</summary>
    static void Hint(string key)
    {
        for (int i = 0; i < 30 && !Hints(0).Contains(key + "\""); i++) World.Type("step 0.5");
        Assert.Contains(key + "\"", Hints(0));
        Hints(1);
    }

    [Fact]
    public void J04_TutorialRun()
    {
        NewRunFromMenu();
        var tutorial = GameObjectSingleton<TutorialManager>.Instance;
        Assert.True(tutorial.Active);
        Assert.Equal(TutorialState.FirstBase, tutorial.currentState);
        Assert.Equal(2, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Length);
        Assert.Null(Object.FindObjectOfType<TutorialButton>()); // the help button is hidden during the tutorial

        // The first base: the teacher welcomes, shows the day, threat and food counters and the survivors, then the start.
        World.Type("step 2");
        Assert.Contains("walkthrough_base1_welcome\"", Hints(0));
        Assert.Contains("walkthrough_base1_survivor_traits2", Hints(7));
        Assert.Contains("walkthrough_base1_start_mission", Hints(1));
        Hints(1);
        Assert.Equal(2, Game().GetAvailableMissions().Length);
        ChooseFirstMission();
        Assert.Equal(TutorialState.FirstMap, tutorial.currentState);

        // The first day: the teacher shows the camera and the place to walk to; the team walks there, the teacher shows the
        // house; a survivor loots it (its parts, a power and an item; the teacher shows the airstrike's tree at its door), the
        // objectives are done, and the truck's button takes the team back.
        Hint("game1_camera");
        Hint("game1_movement");
        World.HoldMouseOver(Object.FindObjectOfType<TargetArea>().transform.position, 10f, () => Object.FindObjectOfType<TargetArea>() == null);
        Hint("game1_looting_objects");
        var house = Object.FindObjectsOfType<LootableHouse>().First(h => !h.GetComponentInParent<TutorialHouseSpawnMarker>().TreatAsSurvivorHouse);
        World.PanTo(house.gameObject);
        World.Type("click " + World.PathOf(house.gameObject));
        Hint("game1_airstrike");
        Hint("game1_objectives");
        World.BackToTruck("Truck/BackToTruckButton");
        Assert.Equal(TutorialState.SecondBase, tutorial.currentState);

        // The second base: the teacher shows the feeding, the levels, the parts (and gives 200), then the powers: a slot is
        // bought and the heal found in the house equipped; the items: the medkit found there put in its slot; the weapons: a
        // survivor's pistol put back.
        Hint("base2_feeding");
        Hint("base2_food_levelup");
        Hint("base2_scrap");
        Hint("base2_scrap_give");
        Hint("base2_powers");
        Hint("base2_power_equip");
        const string Slot = "BaseUI/Canvas/SpecialPowerSlotsPanel/content/PowerSlotPortrait(Clone)", Item = "BaseUI/Canvas/BaseSlotsPanel/content/BaseSlot(Clone)";
        const string Portrait = "BaseUI/Canvas/CharacterPanel/CharacterPortrait(Clone)", Weapon = "BaseUI/Canvas/WeaponInventoryPanel/Content/WeaponCard(Clone)";
        Click(Slot);
        World.Type("press Popup/Confirm", "step 0.5");
        Click(Slot);
        Click("BaseUI/Canvas/SpecialPowerInventoryPanel/content/PowerCard(Clone)#2");
        Hint("base2_extraslots");
        Hint("base2_items");
        Hint("base2_item_equip");
        Click(Item);
        Click("BaseUI/Canvas/BaseItemInventoryPanel/content/BaseItemCard(Clone)");
        Click(Item);
        Click("BaseUI/Canvas/BaseItemInventoryPanel/content/BaseItemCard(Clone)#2");
        Hint("base2_upgrade");
        Hint("base2_weapons");
        World.Type($"press {Portrait}", "step 0.5", $"press {Weapon}", "step 0.5", $"press {Portrait}", "step 0.5", $"press {Weapon}#2", "step 0.5");
        Hint("base2_next_mission");

        // The second day: the teacher shows the barricade; the team led towards it, its attack held on it clears it (a survivor hurt, the teacher
        // shows the healing); at the burger building's door the teacher shows it, a survivor loots it, and the objectives
        // done, the truck's button takes the team back.
        ChooseFirstMission();
        Assert.Equal(TutorialState.SecondMap, tutorial.currentState);
        Hint("game2_barricade");
        var car = Object.FindObjectOfType<CarBarricade>();
        World.HoldMouseOver(car.transform.position, 2f); // the team led towards it, into its reach
        World.PanTo(car.gameObject);
        var at = Camera.main.WorldToScreenPoint(car.transform.position);
        World.Type(System.FormattableString.Invariant($"mouse {at.x} {at.y}"), "action AttackPosition down");
        for (int i = 0; i < 30 && car.transform.Find("Car").gameObject.activeSelf; i++)
        {
            if (Hints(0).Contains("game2_healing\"")) Hints(1); // a survivor hurt: the teacher shows the healing (the game paused)
            World.Type("step 0.5");
        }
        World.Type("action AttackPosition up");
        var burger = GameObject.Find("Burger Building").GetComponentInChildren<LootableHouse>();
        World.ClickAndLoot(burger);
        Hint("game2_burger");
        Hint("game2_burger_location");
        World.BackToTruck("Truck/BackToTruckButton");

        // The third day, a normal mission: the bus breaks down, night falls at once and the teacher tells of it; the zombies
        // grow until the team has fallen, and the tutorial is done.
        World.Type("step 10");
        ChooseFirstMission();
        Hint("end_breakdown");
        Hint("end_breakdown_2");
        Hint("end_survivors_died");
        Assert.True(TutorialManager.IsTutorialComplete);

        // Back in the menu, New Run first offers the difficulties (the tutorial's 100 points lifted the specialization to
        // level 2, which opens hard), then the meta tree with the teacher's hints on the specializations, then a normal run.
        World.Type("step 8", "press Canvas/EndGamePanel/BackToMenuButton", "step 3", "press Canvas/New Run", "step 1", "press Canvas/Difficulty/Panel/Normal", "step 3");
        Assert.Contains("walkthrough_specialization_start\"", World.Type("show Canvas/TeacherBubble"));
        World.Type("key Mouse0", "step 3", "key Mouse0", "step 2", "press Canvas/Meta Tree/confirmButton", "step 2");
        Assert.False(GameObjectSingleton<TutorialManager>.Instance.Active);
        Assert.Equal(Host.Scenes.Game, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>Points at the object, then clicks it, as the mouse does.</summary>
    static void Click(string path) => World.Type($"hover {path}", "step 0.3", $"press {path}", "step 0.5");

    [Fact]
    public void J12_DriveOutAndBack()
    {
        World.StartRun(6);
        var game = Game();
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        Assert.Equal(2, team.Length);
        var truck = Object.FindObjectOfType<SurvivorTruck>();
        var dispatcher = truck.GetComponent<SurvivorTruckDispatcher>();
        var camera = Object.FindObjectOfType<ZoomToBase>();
        var start = Object.FindObjectOfType<StartButton>();
        var map = Object.FindObjectOfType<MapGeneration.MapGenerationCoordinator>();
        var gui = GameObjectSingleton<GUIStateManager>.Instance;
        int dispatched = 0, returned = 0;
        dispatcher.OnFinishedDispatching += () => dispatched++;
        dispatcher.OnFinishedReturning += () => returned++;
        var basePosition = truck.transform.position;
        Assert.All(game.GetAvailableMissions(), m => Assert.Equal(MapThreatLevel.NORMAL, ((MapMission)m).MapSettings.threatLevel));
        // At the base the HUD shows the coming day's number; the day's time and the view's truck button show on the map only.
        Assert.Contains("Number \"1\"", World.Type("show Canvas/DayNumber"));
        Assert.False(World.Find("Canvas/GameTime/WaveTime").activeSelf);
        Assert.False(World.Find("Canvas/TruckViewButton").activeSelf);

        // Out: the mission chosen, the survivors jump in, the truck drives off, and under the loading screen the map is made.
        ChooseFirstMission();
        EngineLoop.Run(1.5f);
        Assert.All(team, s => Assert.False(s.IsVisible));
        Assert.False(start.TruckIsInBase);
        Assert.NotEqual(basePosition, truck.transform.position);
        EngineLoop.Run(1f);
        Assert.Equal("Bus View", camera.CurrentSetting.cameraTarget.name);
        for (int i = 0; i < 600 && !team.All(s => s.IsVisible); i++) EngineLoop.Step(1f / 60f);
        Assert.True(game.WaveInfo.IsWaveRunning);
        Assert.Equal(GUIState.Game, gui.CurrentState);
        Assert.Equal(1, dispatched);
        Assert.Same(map.SurvivorSpawnPoint, truck.TruckMapStartPoint);
        Assert.True(Vector3.Distance(truck.transform.position, map.SurvivorSpawnPoint.position) <= truck.MapMoveDistance + 0.01f);
        Assert.All(team, s => Assert.True(s.IsVisible && Vector3.Distance(s.transform.position, truck.transform.position) < 5f));
        Assert.True(camera.CurrentSetting.allowPanAfter);
        Assert.True(World.Find("Canvas/GameTime/WaveTime").activeSelf);
        var arrivedAt = truck.transform.position;
        bool OnScreen() { var p = Camera.main.WorldToScreenPoint(World.Find("Truck/Target").transform.position); return p.x > 0 && p.y > 0 && p.x < Screen.width && p.y < Screen.height; }
        Assert.True(OnScreen()); // the map's view starts at the truck

        // The player pans along the map away from the truck until it is out of view; the HUD's truck button brings it back.
        string away = truck.transform.position.y > map.MapBounds.center.y ? "-1" : "1";
        for (int i = 0; i < 20 && OnScreen(); i++) World.Type("action UIVertical " + away, "step 0.5");
        World.Type("action UIVertical 0");
        Assert.False(OnScreen());
        World.Type("press Canvas/TruckViewButton", "step 1");
        Assert.True(OnScreen());

        // Back: once the recall button is ready it starts the engine; the team led to the truck (README's commands) boards
        // it and the day is won; the truck leaves the map, and after the loading screen it arrives at the base and unloads
        // the team there.
        var recall = World.Find("Canvas/BackToTruckButton");
        for (int i = 0; i < 90 && !(recall.activeInHierarchy && recall.GetComponent<CanvasGroup>().interactable); i++) World.Type("step 1");
        World.Type("press Canvas/BackToTruckButton", "step 3.5", "click Truck/Target", "key Mouse0 down", "step 4", "key Mouse0 up");
        for (int i = 0; i < 20 && game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        Assert.False(game.WaveInfo.IsWaveRunning);
        EngineLoop.Run(0.5f);
        Assert.All(team, s => Assert.False(s.IsVisible));
        Assert.NotEqual(arrivedAt, truck.transform.position);
        Assert.Contains("Base (hidden)", World.Type("show Canvas/Base")); // the base's start panel, until the truck is back
        bool unloaded = false;
        truck.OnStartedUnloadingCharacters += () => unloaded = true;
        for (int i = 0; i < 600 && !unloaded; i++) EngineLoop.Step(1f / 60f);
        EngineLoop.Run(1f); // they jump out
        Assert.Equal(1, returned);
        Assert.Equal(GUIState.Base, gui.CurrentState);
        Assert.Equal("Base View", camera.CurrentSetting.cameraTarget.name);
        Assert.True(start.TruckIsInBase);
        Assert.Contains("Start [button]", World.Type("show Canvas/Base"));
        Assert.Contains("Number \"2\"", World.Type("show Canvas/DayNumber"));
        Assert.False(World.Find("Canvas/TruckViewButton").activeSelf);
        Assert.All(team, s => Assert.True(s.IsVisible && Vector3.Distance(s.transform.position, truck.transform.position) < 5f));
        Assert.True(Vector3.Distance(truck.transform.position, basePosition) < 10f);

        // The second day's cards offer missions of higher threat: their difficulty bar fills more dots.
        World.Type("press Canvas/Base/Start", "step 1");
        var hard = World.Find("Canvas/Missions/Cards").GetComponentsInChildren<MissionCard>()
            .Where(c => ((MapMission)c.Mission).MapSettings.threatLevel == MapThreatLevel.HARD).ToArray();
        Assert.NotEmpty(hard);
        Assert.All(hard, c => Assert.Equal(4, c.transform.Find("difficultyBar").GetComponentsInChildren<UnityEngine.UI.Image>().Count(i => i.enabled)));
    }
}
