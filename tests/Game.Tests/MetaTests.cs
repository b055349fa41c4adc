// Jobs J41, J42, J43, J47 of the meta game: the run's rating, loot crates, achievements, the meta objectives' slots.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENRIVAN.Games.CrateSystem;

public class MetaTests
{
    [Fact]
    public void J42_LootCrates()
    {
        // A returning player's run whose save holds two crates from night missions (J29 earns one: its reward adds the crate
        // to the crate store, which saves it): one locked, one whose hour of unlocking the player started an hour ago (the
        // crate's clock is the system's, DateTime.UtcNow), continued.
        World.StartRun(5);
        var wooden = Resources.FindObjectsOfTypeAll<LootCrateType>().Single(t => t.UniqueId == "wooden");
        Host.Scenes.LootCrates.AddCrate(new LootCrateInstance(wooden), true);
        Host.Scenes.LootCrates.AddCrate(new LootCrateInstance(wooden, System.DateTime.UtcNow.Ticks - System.TimeSpan.TicksPerHour, ""), true);
        World.ContinueSavedRun(run => { });
        Assert.Contains("\"2 unopened\"", World.Type("show Canvas/Crates/Count"));

        // The locked crate pressed starts unlocking: an hour. The other is unlocked.
        const string crate = "Canvas/Crates/List/Crate(Clone)#2";
        Assert.Contains("\"locked\"", World.Type("press Canvas/Crates/Button", "show Canvas/Crates/List/Crate(Clone)"));
        Assert.Contains("State \"00:59:", World.Type("press Canvas/Crates/List/Crate(Clone)", "show Canvas/Crates/List/Crate(Clone)"));
        Assert.Contains("\"unlocked\"", World.Type("show " + crate));

        // Opened in the crate window: its bundle, twice 50 parts, shown one by one, then summed up.
        float parts = GameBalance.Instance.PartsBalance.Amount;
        World.Type($"press {crate}", "step 2.5", "press Canvas/CrateOpenWindow/Button", "step 3");
        Assert.Contains("Name \"Parts\"", World.Type("show Canvas/Reward Overlay/Single Reward"));
        World.Type("press Canvas/Reward Overlay/Next", "step 1", "press Canvas/Reward Overlay/Next", "step 1.5");
        Assert.Equal(2, World.Find("Canvas/Reward Overlay/Summary/Scroll/Content").transform.childCount);
        World.Type("press Canvas/Reward Overlay/Summary/End", "step 1");
        Assert.Equal(parts + 100, GameBalance.Instance.PartsBalance.Amount);
        Assert.Contains("\"1 unopened\"", World.Type("show Canvas/Crates/Count"));
    }

    [Fact]
    public void J43_Achievements()
    {
        // A new player's Steam: no achievement yet. In a run's first day the team kills three zombies within five seconds.
        World.StartRun(4);
        World.StartDay();
        var steam = Facepunch.Steamworks.Client.Instance;
        Assert.Null(steam.Achievements.Find("ach.KILL_STREAK"));
        for (int i = 0; i < 20 && steam.Achievements.Find("ach.KILL_STREAK") == null; i++) World.Type("step 1");
        Assert.True(steam.Achievements.Find("ach.KILL_STREAK").State);
        World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 0.5", "press Popup/Confirm", "step 2");

        // After a restart the encyclopedia's achievements show it unlocked, the others locked.
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        const string book = "Canvas/Encyclopedia Holder/Encyclopedia/";
        World.Type("press Canvas/Encyclopedia Button", "step 1", $"press {book}Tabs/Content/Tab(Clone)#3", "step 1");
        Assert.Contains("1/12", World.Type($"show {book}unlockedAmountField"));
    }

    [Fact]
    public void J47_MetaObjectiveSlots()
    {
        // A returning player's run saved on a later day with the 5 parts a day's loot brings, continued; then back to the menu.
        World.StartRun(5);
        World.ContinueSavedRun(run => run.Parts = 5);
        World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 0.5", "press Popup/Confirm", "step 2");
        Assert.Equal(5, GameBalance.Instance.PartsBalance.Amount);

        // The overview: "own 10 parts" is not done: skipped, the other source's "own 5 parts" is drawn, done (its progress
        // checked): collected, then a new objective is drawn, "own 10 parts" again. The collected one stays done after a restart.
        const string line = "Canvas/Objectives Overview/Slots/Objective(Clone)";
        var shown = World.Type("press Canvas/Objectives Button", "step 1", "show " + line);
        Assert.Contains("Description \"Own 10 parts\"", shown);
        Assert.DoesNotContain("collect", shown);
        shown = World.Type($"press {line}/skip", "step 1", "show " + line);
        Assert.Contains("Description \"Own 5 parts\"", shown);
        Assert.Contains("Checkmark", shown);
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
        // A returning player's run (the standard specialization at level 1 without XP). Its first day is won with its houses
        // looted (the day's objectives all completed); back at the base the team is fed, which saves the run. The program
        // starts again on that save with the food run out: the team, fed as it comes to the base, starves.
        World.StartRun(4);
        World.StartDay();
        var leveling = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.Leveling;
        long Total() => Enumerable.Range(1, leveling.Level - 1).Sum(l => leveling.expForLevel(l)) + leveling.Experience;
        long experience = Total();
        foreach (var house in Object.FindObjectsOfType<LootableHouse>()) World.ClickAndLoot(house);
        World.BackToTruck();
        World.Type("step 10"); // the truck drives back to the base
        World.ContinueSavedRun(run => { run.FoodAmount = 0; run.DistributedFood = false; });
        leveling = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.Leveling;
        World.Type("step 8");

        // The rating panel shows the kills (5 points each) and the day with all its objectives (50), no difficulty bonus
        // on normal; the score is the XP gained.
        var shown = World.Type("show Canvas/RatingPanel/content");
        Assert.Matches("KILLS.* x(\\d+)", shown);
        int count = int.Parse(System.Text.RegularExpressions.Regex.Match(shown, "KILLS.* x(\\d+)").Groups[1].Value);
        Assert.Contains($"scoreTextField \"{count * 5}\"", shown);
        Assert.Matches("OBJECTIVE_DAYS.* x1.*\\n.*scoreTextField \"50\"", shown);
        Assert.False(World.Find("Canvas/RatingPanel/hiddenContent/multipliersDivider") == null);
        int score = int.Parse(World.Find("Canvas/RatingPanel/content/FinalScore/scoreTextField").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(score, Total() - experience);
        // The end panel's XP bar shows the specialization's XP, now at level 2, with the level-up's bubble.
        var bar = World.Type("show Canvas/EndGamePanel/Experience");
        Assert.Contains($"experienceTextField \"{leveling.Experience}\"", bar);
        Assert.Contains($"experienceNeededTextField \"/{leveling.expForLevel(2)}\"", bar);
        Assert.Contains("currentLevelTextField \"LEVEL 2\"", bar);
        Assert.Contains("originalLevelupParent\n    LevelUpBubble", bar.Replace("\r", ""));

        // The program starts again: the XP is kept, level 2 reached (New Run offers the hard difficulty); the meta tree shows
        // it (1 of its 13 unlockables) and its level-2 node open.
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        leveling = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.Leveling;
        Assert.Equal(score, Total());
        Assert.Contains("numberField \"1/13\"", World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Difficulty/Panel/Normal", "step 0.5", "show Canvas/Meta Tree/Toggles/Path(Clone)"));
        Assert.DoesNotContain("LockedOverlayField", World.Type("show Canvas/Meta Tree/Scroll/Viewport/Content/Node(Clone)#3"));
        Assert.Contains("LockedOverlayField", World.Type("show Canvas/Meta Tree/Scroll/Viewport/Content/Node(Clone)#4"));

        // That node is a run modifier (a base item's upgrade costs 10 parts more), which the next run applies: the medkit's
        // upgrade asks 60 parts.
        var node = World.Type("hover Canvas/Meta Tree/Scroll/Viewport/Content/Node(Clone)#3", "step 0.5", "show Canvas/Encyclopedia Holder/Info Bubble");
        Assert.Contains("TitleField \"MODIFIERS/UPGRADE_COST\"", node);
        Assert.Contains("itemTypeField \"INTERFACE/TYPE_MODIFIER\"", node);
        World.Type("press Canvas/Meta Tree/confirmButton", "step 2");
        Assert.Contains("costField \"60\"", World.Type("hover BaseUI/Canvas/BaseSlotsPanel/content/BaseSlot(Clone)", "step 0.5", "show BaseUI/Canvas/BaseItemInfoBubble"));
    }
}
