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
        // A fresh offline Steam client: no achievement yet. In a run's first day the team kills three zombies within five seconds.
        var steam = new Facepunch.Steamworks.Client(0);
        World.StartRun(4);
        World.StartDay();
        Assert.Null(steam.Achievements.Find("ach.KILL_STREAK"));
        World.Type("step 20");
        Assert.True(steam.Achievements.Find("ach.KILL_STREAK").State);
        World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 0.5", "press Popup/Confirm", "step 2");

        // After a restart the encyclopedia's achievements show it unlocked, the stockpile one locked.
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        const string book = "Canvas/Encyclopedia Holder/Encyclopedia/";
        World.Type("press Canvas/Encyclopedia Button", "step 1", $"press {book}Tabs/Content/Tab(Clone)#3", "step 1");
        Assert.Contains("1/2", World.Type($"show {book}unlockedAmountField"));
    }

    [Fact]
    public void J47_MetaObjectiveSlots()
    {
        // A day of a run: a house looted, the day won and its loot kept; then back to the menu.
        World.StartRun(5);
        World.StartDay();
        World.LootAHouseAndDriveBack();
        World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 0.5", "press Popup/Confirm", "step 2");
        Assert.Equal(5, GameBalance.Instance.PartsBalance.Amount);

        // The overview: "own 10 parts" is not done: skipped, the other source's "own 5 parts" is drawn, done: collected, then a
        // new objective is drawn, "own 10 parts" again. The collected one stays done after a restart.
        const string line = "Canvas/Objectives Overview/Slots/Objective(Clone)";
        var shown = World.Type("press Canvas/Objectives Button", "step 1", "show " + line);
        Assert.Contains("Description \"Own 10 parts\"", shown);
        Assert.DoesNotContain("collect", shown);
        shown = World.Type($"press {line}/skip", "step 1", "show " + line);
        Assert.Contains("Description \"Own 5 parts\"", shown);
        Assert.DoesNotContain("skip", shown);
        shown = World.Type($"press {line}/collect", "step 1", "show " + line);
        Assert.DoesNotContain("collect", shown);
        shown = World.Type($"press {line}/new", "step 1", "show " + line);
        Assert.Contains("Description \"Own 10 parts\"", shown);
        Assert.Contains("skip", shown);
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        Assert.Contains("Own 10 parts", World.Type("press Canvas/Objectives Button", "step 1", "show " + line));
        Assert.Contains("own_parts_5", Object.FindObjectOfType<ObjectiveSystem>().ObjectiveState.CompletedObjectiveIds);
    }

    [Fact]
    public void J41_RunRating()
    {
        // A run's first day: the team fights for a while, then holds its fire on a far corner until the zombies have killed it.
        World.StartRun(4);
        var game = World.StartDay();
        var leveling = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.Leveling;
        long Total() => Enumerable.Range(1, leveling.Level - 1).Sum(l => leveling.expForLevel(l)) + leveling.Experience;
        long experience = Total();
        World.Type("step 20");
        World.Type("mouse 0 0", "action AttackPosition down");
        for (int i = 0; i < 60 && game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        World.Type("action AttackPosition up", "step 8");

        // The rating panel shows the kills (5 points each) and no difficulty bonus on normal; the score is the XP gained.
        var kills = World.Type("show Canvas/RatingPanel/content/RatingText(Clone)");
        Assert.Matches("KILLS.* x(\\d+)", kills);
        int count = int.Parse(System.Text.RegularExpressions.Regex.Match(kills, " x(\\d+)").Groups[1].Value);
        Assert.Contains($"scoreTextField \"{count * 5}\"", kills);
        Assert.False(World.Find("Canvas/RatingPanel/hiddenContent/multipliersDivider") == null);
        Assert.Contains($"\"{count * 5}\"", World.Type("show Canvas/RatingPanel/content/FinalScore/scoreTextField"));
        Assert.Equal(count * 5, Total() - experience);
    }
}
