// Jobs J41–J47 of the meta game: loot crates and their reward display.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRIVAN.Games.CrateSystem;

public class MetaTests
{
    static void LoadMenuWithMetaPanels()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        EngineLoop.Step(1f / 60f);
    }

    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.05f) EngineLoop.Step(0.05f);
    }

    [Fact]
    public void J42_LootCrates()
    {
        LoadMenuWithMetaPanels();
        var crates = LootCrateManager.FindInstance();
        var crateType = Resources.FindObjectsOfTypeAll<LootCrateProgression>()[0].AvailableCrateTypes(1)[0];
        var earn = ScriptableObject.CreateInstance<CrateRewardType>();
        Host.Scenes.Set(earn, "crateManager", crates);
        earn.ProvideReward(new RewardArguments { ObjectArg = crateType });

        var crate = crates.LootCrates.Single();
        Assert.True(crate.IsLocked);
        crate.StartUnlock();
        Assert.True(crate.IsUnlocking);
        Assert.InRange(crate.RemainingSeconds, 3590, 3600);
        crate.ReduceRemainingTime(3600);

        EngineLoop.SetApplicationPaused(true);
        World.Restart();
        crates.Load();
        crate = crates.LootCrates.Single();
        Assert.True(crate.IsUnlocked);

        float partsBefore = GameBalance.Instance.PartsBalance.Amount;
        var reward = crate.Open();
        crates.RemoveCrate(crate);
        bool closed = false;
        RewardRedeemerController.Instance.RedeemBundle(reward, b => closed = true);
        Assert.Equal(partsBefore + 100, GameBalance.Instance.PartsBalance.Amount);
        Assert.Null(crate.Open());

        var display = GameObjectSingleton<RewardDisplayManager>.Instance;
        EngineLoop.Step(0.05f);
        display.FinishOpening(); // the overlay animation's event, once it has shown
        EngineLoop.Step(0.05f);
        var name = World.Find("Canvas/Reward Overlay/Single Reward/Reward/Name").GetComponent<Text>();
        Assert.Equal("Parts", name.text);
        for (int i = 0; i < 2; i++)
        {
            World.Find("Canvas/Reward Overlay/Next").GetComponent<Button>().Press();
            Run(1f);
        }
        Assert.Equal(2, World.Find("Canvas/Reward Overlay/Summary/Scroll/Content").transform.childCount);
        World.Find("Canvas/Reward Overlay/Summary").GetComponent<RewardSummary>().FinishOpening(); // its animation's event
        World.Find("Canvas/Reward Overlay/Summary/End").GetComponent<Button>().Press();
        Assert.True(closed);

        EngineLoop.SetApplicationPaused(true);
        World.Restart();
        crates.Load();
        Assert.Empty(crates.LootCrates);
    }

    [Fact]
    public void J43_Achievements()
    {
        var steam = new Facepunch.Steamworks.Client(0); // a fresh offline Steam client: no achievement yet
        LoadMenuWithMetaPanels();
        var achievement = World.Find("Canvas/Achievements").GetComponent<StockpileScrapAchievement>();
        var data = achievement.Data;
        var encyclopedia = Host.Scenes.EncyclopediaStates;
        Assert.False(encyclopedia.IsUnlocked(data));

        GameBalance.Instance.AddAmount(new GameBalance.GameEconomyAmount { Parts = 1000 });
        EngineLoop.Step(0.05f);

        Assert.True(encyclopedia.IsUnlocked(data));
        Assert.True(steam.Achievements.Find("ach.STOCKPILE_SCRAP").State);
        Assert.Null(World.Find("Canvas/Achievements").GetComponent<StockpileScrapAchievement>());
    }

    [Fact]
    public void J47_MetaObjectiveSlots()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        var balance = GameBalance.Instance.PartsBalance;
        balance.AddAmount(-balance.Amount);
        var system = Object.FindObjectOfType<ObjectiveSystem>();
        var slot = system.CurrentObjectiveSlots.Single();
        var objective = slot.CurrentObjective;
        Assert.Equal("own_parts_100", objective.ID);

        objective.Start();
        balance.AddAmount(40);
        Assert.False(slot.IsLootable);
        balance.AddAmount(60);
        Assert.True(objective.Completed);
        slot.SaveCompletionStatus();
        Assert.True(slot.IsLootable);
        slot.FinishObjective(); // collect
        Assert.True(slot.IsLooted);

        slot.New();
        Assert.Equal("own_parts_200", slot.CurrentObjective.ID);
        slot.Skip();
        Assert.True(system.SkipNotAvailable);
        Assert.Null(slot.CurrentObjective); // both drawn: nothing left in the source
        slot.Skip();

        // The collected objective stays done after a restart; the slot draws the next one.
        EngineLoop.SetApplicationPaused(true);
        EngineLoop.Reset();
        World.Restart();
        World.Load(Host.Scenes.MainMenu);
        slot = Object.FindObjectOfType<ObjectiveSystem>().CurrentObjectiveSlots.Single();
        Assert.Equal("own_parts_200", slot.CurrentObjective.ID);
    }

    [Fact]
    public void J41_RunRating()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        RunRatingStatsFactory.ResetInstance();
        var hard = ScriptableObject.CreateInstance<Difficulty>();
        GameObjectSingleton<DifficultySelectionState>.Instance.ChangeDifficulty(hard);
        var rater = Host.Scenes.RunRating(hard);
        rater.StartTracking();

        var chill = (ChillRating)rater.OrderedRatables.Single();
        chill.Chill(120);
        chill.Chill(80);
        Assert.Equal(2, chill.Count);
        Assert.Equal(100, rater.PointsScore);
        Assert.Equal(150, rater.FinalScore);

        var leveling = new Leveling(); // the specialization's XP, as RunSpecializationExperienceRewarder adds it
        leveling.AddExperience(rater.FinalScore); // 125 to level 2
        Assert.Equal(2, leveling.Level);
        Assert.Equal(25, leveling.Experience);

        rater.StopTracking();
        Assert.Equal(100, rater.FinalScore); // no difficulty once the run is over
    }
}
