// Jobs J25, J28, J29: the base between days — feeding the survivors, event days, night missions.
using System.Linq;
using UnityEngine;
using Xunit;

public class DaysTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A run of seed 2, whose first house holds a piece of the map: its first day won with that house looted, the
    /// next day's missions (the event missions of the first tier instead of the map) dealt at the base; the team.</summary>
    static CharacterBehaviour[] WinDayWithMapPiece(out IMission[] events)
    {
        World.StartRun(2);
        World.StartDay();
        Assert.True(World.LootAHouseAndDriveBack());
        Assert.Equal(1, Host.Scenes.RunMapPieces().CurrentPieces);
        World.Type("step 3", "press Canvas/Base/Start", "step 1");
        events = Game().GetAvailableMissions();
        return Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.ToArray();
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
        var team = WinDayWithMapPiece(out var events);
        Assert.Equal(2, events.Length);
        var stats = team[0].Character.Stats;
        int maxHealth = stats.MaxHealth;

        Assert.Equal(1, PlayEvent(events, events.OfType<RestMission>().Single()));
        Assert.Equal(maxHealth + 2, stats.MaxHealth);
        Assert.Equal(maxHealth + 2f, stats.CurrentHealth);
        Assert.False(RunStateFactory.Instance.HasEventChoice);
        Assert.Equal(GUIState.Base, GameObjectSingleton<GUIStateManager>.Instance.CurrentState);
        Assert.False(Game().WaveInfo.IsWaveRunning);
        Assert.DoesNotContain(Game().GetAvailableMissions(), m => m is GenericEventMission);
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
        World.StartRun(9);
        var open = World.Find("Canvas/NightMissions/Night Missions");
        Assert.False(open.activeInHierarchy); // offered once a day has been won
        PlayDay();
        Assert.True(open.activeInHierarchy);
        World.Type("press Canvas/NightMissions/Night Missions", "press Canvas/NightMissions/Selection/Scroll/Missions/NightMissionButton(Clone)/Toggle",
            "press Canvas/NightMissions/Selection/Next", "press Canvas/NightMissions/Preparation/Available/CharacterSelectionButton(Clone)/Button");
        var sender = Object.FindObjectOfType<NightMissionSender>();
        var scout = sender.SelectedMission.AssignedCharacters.Single().Character.Stats;
        Assert.Equal("100%", World.Find("Canvas/NightMissions/Preparation/Probability").GetComponent<UnityEngine.UI.Text>().text);
        int level = scout.Level, experience = scout.Experience;
        World.Type("press Canvas/NightMissions/Preparation/Send");
        Assert.True(sender.ActiveMission);
        for (int day = 2; day <= 3; day++)
        {
            Assert.True(scout.IsInMission);
            PlayDay();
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
