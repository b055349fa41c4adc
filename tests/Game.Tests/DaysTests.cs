// Jobs J25, J28, J29: the base between days — feeding the survivors, event days, night missions.
using System.Linq;
using UnityEngine;
using Xunit;

public class DaysTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>A serialized field of the scene's data, as the inspector shows it.</summary>
    static T Field<T>(object target, string name) => (T)target.GetType()
        .GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);

    /// <summary>A day won with one survivor in the team; a map piece found on it, so the next day offers the events of
    /// the first tier (the builder's rest and training days) instead of the map. Returns the survivor.</summary>
    static CharacterBehaviour WinDayWithMapPiece(out IMission[] events)
    {
        var survivor = World.EnterDay(8, withTruck: true);
        var game = Game();
        // The truck drives in and unloads the survivor on the map.
        for (int i = 0; i < 600 && !survivor.IsVisible; i++) EngineLoop.Step(1f / 60f);
        Assert.True(survivor.IsVisible);
        // The day is won: the truck drives back; behind the loading screen the map day is finished (the GUI returns to
        // the base), then the truck arrives at the base.
        var truck = Object.FindObjectOfType<SurvivorTruck>();
        bool arrived = false;
        truck.OnArrivedAtBase += () => arrived = true;
        game.WinWave();
        for (int i = 0; i < 1200 && !(arrived && GameObjectSingleton<GUIStateManager>.Instance.CurrentState == GUIState.Base); i++)
            EngineLoop.Step(1f / 60f);
        Assert.True(arrived);
        Assert.Equal(GUIState.Base, GameObjectSingleton<GUIStateManager>.Instance.CurrentState);
        Assert.DoesNotContain(game.GetAvailableMissions(), m => m is GenericEventMission);
        Field<MapPieceManager>(game.MissionManager, "mapPieceManager").AddPiece();
        RunStateFactory.Instance.HasEventChoice = true; // as the looted map piece does
        events = game.GetAvailableMissions();
        return survivor;
    }

    /// <summary>Starts the event and plays through its loading screen, sending the animation event that tells the
    /// screen is covered. Returns how often the day's mission finished.</summary>
    static int PlayEvent(IMission mission, System.Action whileCovered = null)
    {
        int finished = 0;
        Game().MissionFinished += () => finished++;
        Game().StartSpecificMission(mission);
        EngineLoop.Run(1.5f);
        whileCovered?.Invoke();
        Object.FindObjectOfType<TransitionManager>().ScreenFinishedHiding();
        EngineLoop.Run(4f);
        return finished;
    }

    [Fact]
    public void J28_BaseEventDay()
    {
        var survivor = WinDayWithMapPiece(out var events);
        Assert.Equal(2, events.Length);
        var stats = survivor.Character.Stats;
        int maxHealth = stats.MaxHealth;
        stats.SetCurrentHealth(3f);

        Assert.Equal(1, PlayEvent(events.OfType<RestMission>().Single(), () => Assert.Equal(3f, stats.CurrentHealth)));
        Assert.Equal(maxHealth + 2, stats.MaxHealth);
        Assert.Equal(maxHealth + 2f, stats.CurrentHealth);
        Assert.False(RunStateFactory.Instance.HasEventChoice);
        Assert.Equal(GUIState.Base, GameObjectSingleton<GUIStateManager>.Instance.CurrentState);
        Assert.False(Game().WaveInfo.IsWaveRunning);
        Assert.DoesNotContain(Game().GetAvailableMissions(), m => m is GenericEventMission);
    }

    [Fact]
    public void TrainingDay_RaisesEveryRankedSurvivorAndFinishesAfterTheLast()
    {
        WinDayWithMapPiece(out var events);
        var bob = TeamSurvivor("Bob", 30);
        var cid = TeamSurvivor("Cid", 30);
        int maxHealth = bob.Character.Stats.MaxHealth;

        int finished = PlayEvent(events.OfType<AllLevelUpMission>().Single(), () => Assert.Equal(0, bob.Character.Stats.Level));
        Assert.Equal(1, bob.Character.Stats.Level);
        Assert.Equal(1, cid.Character.Stats.Level);
        Assert.Equal(maxHealth + 5, bob.Character.Stats.MaxHealth);
        Assert.Equal(1, finished);
        Assert.False(RunStateFactory.Instance.HasEventChoice);
    }

    /// <summary>A survivor at the base as the character prefab holds it: its sprite, collider, and rank with the
    /// skill of its skin.</summary>
    static CharacterBehaviour TeamSurvivor(string name, int health)
    {
        var go = new GameObject(name, typeof(CircleCollider2D), typeof(AIPathDDFast));
        go.SetActive(false);
        var portrait = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        portrait.name = name;
        var sprite = new GameObject("Sprite", typeof(SpriteRenderer));
        sprite.transform.SetParent(go.transform, false);
        sprite.GetComponent<SpriteRenderer>().sprite = portrait;
        var skin = ScriptableObject.CreateInstance<CharacterSkinDefinition>();
        Host.Scenes.Set(skin, "skinId", "plain");
        Host.Scenes.Set(skin, "OverrideFirstName", name);
        Host.Scenes.Set(skin, "OverrideLastName", "Doe");
        Host.Scenes.Set(skin, "skill", Host.Scenes.Set(ScriptableObject.CreateInstance<RunnerSkill>(), "runningSpeedModifier", 1f));
        var behaviour = go.AddComponent<CharacterBehaviour>();
        behaviour.AssignCharacter(new Character(new CharacterStats(health, 1, 1, 1, 1), new CharacterRepresentation(skin)));
        var rank = go.AddComponent<CharacterRank>();
        Host.Scenes.Set(rank, "skillIcon", new GameObject("Skill", typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>());
        Host.Scenes.Set(rank, "particle", go.AddComponent<ParticleSystem>());
        Host.Scenes.Set(rank, "levelUpSound", Host.Scenes.Set(ScriptableObject.CreateInstance<VariableSound>(), "sourceClips",
            new[] { AudioClip.Create("levelup", 4410, 1, 44100, false) }));
        go.SetActive(true);
        return behaviour;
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
        int experience = scout.Experience;
        World.Type("press Canvas/NightMissions/Preparation/Send");
        Assert.True(sender.ActiveMission);
        for (int day = 2; day <= 3; day++)
        {
            Assert.True(scout.IsInMission);
            PlayDay();
        }
        Assert.False(scout.IsInMission);
        Assert.True(scout.Experience > experience);
        Assert.Equal("night_missions/success", World.Find("Canvas/NightMissions/Notification/Status").GetComponent<UnityEngine.UI.Text>().text);

        float parts = GameBalance.Instance.PartsBalance.Amount;
        World.Type("press Canvas/NightMissions/Notification/Collect");
        Assert.Equal(parts + 50, GameBalance.Instance.PartsBalance.Amount);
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
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;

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
        DriveBack(() =>
        {
            Assert.False(starving);
            save.DeleteKey("sf_version");
        });
        Assert.False(died);
        Assert.Equal(8f, balance.FoodBalance.Amount);
        Assert.Equal(team, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam);
        Assert.Equal(0, balance.TemporaryBalance.Parts);
        Assert.Equal(stored + parts, balance.PartsBalance.Amount);
        Assert.True(RunStateFactory.Instance.DistributedFood);
        Assert.True(save.KeyExists("sf_version"));
        Assert.Null(over);
    }

    [Fact]
    public void NoFoodForAnyone_TheTeamStarvesAndTheRunIsLost()
    {
        // A run saved on its way back to the base, its food gone: continued, the team is fed as it comes to the base.
        World.StartRun(12);
        bool? over = null;
        World.ContinueSavedRun(run =>
        {
            run.FoodAmount = 0;
            run.DistributedFood = false;
        });
        Game().GameFinished += won => over = won;
        World.Type("step 3");
        Assert.All(RunStateFactory.Instance.Characters, c => Assert.True(c.Stats.IsDead));
        Assert.Empty(Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam);
        Assert.False(over);
        Assert.False(RunStateFactory.Instance.DistributedFood);
    }
}
