// Jobs J25, J28, J29: the base between days — feeding the survivors, event days, night missions.
using System.Linq;
using UnityEngine;
using Xunit;

public class DaysTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A returning player's run saved at the base with an event day to choose, this many map pieces found: Start deals
    /// the event days of their tier.</summary>
    static IMission[] EventDays(int pieces)
    {
        World.ContinueSavedRun(run => { run.FoundMapPieces = pieces; run.HasEventChoice = true; });
        World.Type("press Canvas/Base/Start", "step 1");
        return Game().GetAvailableMissions();
    }

    /// <summary>Presses the event's card and plays the day through its loading screen; how often the day's mission finished.</summary>
    static int PlayEvent(IMission[] events, IMission mission)
    {
        int finished = 0;
        Game().MissionFinished += () => finished++;
        World.Type($"press Canvas/Missions/Cards/MissionCard(Clone)#{System.Array.IndexOf(events, mission) + 1}", "step 8");
        return finished;
    }

    [Fact]
    public void J28_BaseEventDay()
    {
        // Two map pieces found: the second tier's cards. The give-weapon day brings a pistol of level 2 into the weapons and
        // finishes at the base.
        World.StartRun(2);
        var events = EventDays(2);
        var weapons = Host.Scenes.WeaponInventory.EquipablesInInventory.ToArray();
        Assert.Equal(1, PlayEvent(events, events.OfType<GiveEquippable>().Single()));
        var given = (InventoryWeapon)Assert.Single(Host.Scenes.WeaponInventory.EquipablesInInventory.Except(weapons));
        Assert.Equal(2, given.BuildInformation.Level);
        Assert.False(RunStateFactory.Instance.HasEventChoice);
        Assert.Equal(GUIState.Base, GameObjectSingleton<GUIStateManager>.Instance.CurrentState);
        Assert.False(Game().WaveInfo.IsWaveRunning);
        Assert.DoesNotContain(Game().GetAvailableMissions(), m => m is GenericEventMission);

        // All four found: the find-survivor day; a survivor of level 2 runs in from the left of the base, through its gate, and
        // joins the team.
        events = EventDays(4);
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        Assert.Equal(1, PlayEvent(events, events.OfType<FindSurvivorMission>().Single()));
        var found = Assert.Single(Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Except(team));
        Assert.Equal(2, found.Character.Stats.Level);
        Assert.True(found.Position.x > Object.FindObjectOfType<BaseEntrance>().transform.position.x);
    }

    /// <summary>A day of the run played: the truck drives out, the team fights until the back-to-truck button is ready and
    /// is led back to the truck; the truck drives back to the base.</summary>
    static void PlayDay()
    {
        World.StartDay();
        World.BackToTruck();
        World.Type("step 12");
    }

    [Fact]
    public void J29_NightMission()
    {
        World.StartRun(10);
        var open = World.Find("Canvas/NightMissions/Night Missions");
        Assert.False(open.activeInHierarchy); // offered once a day has been won
        // The night missions' panels are hidden: their buttons take no press.
        Assert.Contains("is hidden", World.Type("press Canvas/NightMissions/Selection/Next"));
        PlayDay();
        // The run continued at the base after its first won day: its missions are drawn when a day is won, so the press's handler
        // throws; as in the engine, the exception is logged and play goes on, and the next won day offers the missions.
        World.ContinueSavedRun(run => { });
        open = World.Find("Canvas/NightMissions/Night Missions");
        Assert.True(open.activeInHierarchy);
        var log = new System.Text.StringBuilder();
        Application.LogCallback logged = (text, stack, type) => log.AppendLine(type + " " + text);
        Application.logMessageReceived += logged;
        World.Type("press Canvas/NightMissions/Night Missions", "step 0.5");
        Application.logMessageReceived -= logged;
        Assert.Contains("Exception System.NullReferenceException", log.ToString());
        PlayDay();
        // Shown, with no mission chosen: Next does nothing.
        Assert.Contains("Preparation (hidden)", World.Type("press Canvas/NightMissions/Night Missions", "step 0.5", "press Canvas/NightMissions/Selection/Next",
            "step 0.5", "show Canvas/NightMissions"));
        // The mission chosen: the preparation shows its modifiers; Send with nobody chosen is refused and the panel stays.
        var shown = World.Type("press Canvas/NightMissions/Selection/Scroll/Missions/NightMissionButton(Clone)/Toggle",
            "press Canvas/NightMissions/Selection/Next", "step 0.5", "press Canvas/NightMissions/Preparation/Send", "step 0.5", "show Canvas/NightMissions/Preparation");
        Assert.Contains("Takes 2 days", shown);
        Assert.Contains("At most 1 survivor", shown);
        Assert.DoesNotContain("Cross", shown);
        Assert.DoesNotContain("Send [button]", shown);
        var sender = Object.FindObjectOfType<NightMissionSender>();
        Assert.False(sender.ActiveMission);
        World.Type("press Canvas/NightMissions/Preparation/Available/CharacterSelectionButton(Clone)/Button");
        var scout = sender.SelectedMission.AssignedCharacters.Single().Character.Stats;
        Assert.Equal("100%", World.Find("Canvas/NightMissions/Preparation/Probability").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("1 survivor chosen", World.Type("show Canvas/NightMissions/Night Missions"));
        Assert.Contains("Send [button]", World.Type("show Canvas/NightMissions/Preparation"));
        int level = scout.Level, experience = scout.Experience;
        World.Type("press Canvas/NightMissions/Preparation/Send");
        Assert.True(sender.ActiveMission);
        for (int day = 2; day <= 3; day++)
        {
            Assert.True(scout.IsInMission);
            PlayDay();
            if (day == 3) break;
            // Away: the button says so and takes no press (no second mission).
            Assert.Contains("1 survivor away on the mission", World.Type("show Canvas/NightMissions/Night Missions"));
            Assert.False(open.GetComponent<UnityEngine.UI.Button>().interactable);
        }
        Assert.False(scout.IsInMission);
        Assert.True(scout.Level > level || scout.Experience > experience); // XP gained (a level reached counts from 0 again)
        Assert.Equal("night_missions/success", World.Find("Canvas/NightMissions/Notification/Status").GetComponent<UnityEngine.UI.Text>().text);

        float parts = GameBalance.Instance.PartsBalance.Amount;
        World.Type("press Canvas/NightMissions/Notification/Collect");
        Assert.Equal(parts + 50, GameBalance.Instance.PartsBalance.Amount);
        Assert.Contains("\"1 unopened\"", World.Type("show Canvas/Crates/Count")); // and a loot crate (J42)
        Assert.False(sender.ActiveMission);
    }

    /// <summary>Plays the drive back after the day is won: the truck arrives at the base and unloads the team, which is fed.
    /// <paramref name="beforeArrival"/> runs as the loading screen uncovers the base.</summary>
    static void DriveBack(System.Action beforeArrival = null)
    {
        if (beforeArrival != null) Object.FindObjectOfType<SurvivorTruckDispatcher>().OnFinishedReturning += beforeArrival;
        Assert.False(RunStateFactory.Instance.DistributedFood);
        World.Type("step 12");
        Assert.Equal(GUIState.Base, GameObjectSingleton<GUIStateManager>.Instance.CurrentState);
    }

    [Fact]
    public void J25_FeedTheSurvivors()
    {
        World.StartRun(5);
        var feeding = Object.FindObjectOfType<FoodResourceEffect>();
        var balance = GameBalance.Instance;
        Assert.Equal(10f, balance.FoodBalance.Amount);
        World.StartDay();
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        bool? starving = null, died = null, over = null;
        Game().GameFinished += won => over = won;
        feeding.OnFoodCalculated += s => starving = s;
        feeding.OnFoodDistributed += d => died = d;

        // The team loots the nearest house the player clicks: its parts go into the day's temporary balance.
        var lootable = Object.FindObjectsOfType<LootableHouse>().OrderBy(l => Vector2.Distance(l.Position, team[0].Position)).First();
        var screen = Camera.main.WorldToScreenPoint(lootable.transform.position);
        World.Type(System.FormattableString.Invariant($"mouse {screen.x} {screen.y}"), "key Mouse0");
        for (int i = 0; i < 30 && !lootable.WasLootet; i++) World.Type("step 0.5");
        Assert.True(lootable.WasLootet);
        World.Type("step 2");
        long parts = balance.TemporaryBalance.Parts;
        Assert.True(parts > 0);
        float stored = balance.PartsBalance.Amount;

        // Back at the base each survivor eats one food, the day's loot becomes the run's, and the day is saved.
        World.BackToTruck();
        DriveBack(() => Assert.False(starving));
        Assert.False(died);
        Assert.Equal(8f, balance.FoodBalance.Amount);
        Assert.Equal(team, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam);
        Assert.Equal(0, balance.TemporaryBalance.Parts);
        Assert.Equal(stored + parts, balance.PartsBalance.Amount);
        Assert.True(RunStateFactory.Instance.DistributedFood);
        Assert.Null(over);
    }
}
