// Jobs J44, J46, J48: encyclopedia and skins, prestige, the day summary of a run.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CollectionTests
{
    [Fact]
    public void J46_Prestige()
    {
        // A returning player's run saved at the base with 10 parts: the first year costs 5 of them; the next costs 13, more
        // than the 5 left, so paying again is refused.
        World.StartRun(5);
        World.ContinueSavedRun(run => run.Parts = 10);
        // The year button shows the price and shakes, the year counter is marked ready: the parts pay for the year.
        Assert.Contains("Price \"5\"", World.Type("show Prestige/Year Button"));
        Assert.DoesNotContain("not drawn", World.Type("show Prestige/Year Button/Shake", "show Prestige/Year/Ready"));
        Assert.Contains("\"5\"", World.Type("press Prestige/Year Button", "step 0.5", "show Prestige/Panel/Cost"));
        World.Type("press Prestige/Panel/Upgrade", "step 0.5", "press Prestige/Panel/Upgrade", "step 0.5");
        Assert.Contains("\"13\"", World.Type("show Prestige/Panel/Cost"));
        Assert.Contains("amountField \"5\"", World.Type("show BaseUI/Canvas/PartsBalance"));

        // The new year begins: its title, then the base reloads behind the loading screen, in year 1, the year paid for.
        Assert.Contains("Year 1", World.Type("show Prestige/Year Transition/Text"));
        var paid = Object.FindObjectOfType<PrestigeManager>();
        for (int i = 0; i < 20 && paid != null; i++) World.Type("step 0.5");
        World.Type("step 0.5");
        Assert.Equal(1, Object.FindObjectOfType<PrestigeManager>().CurrentPrestigeLevel);
        Assert.Contains("amountField \"5\"", World.Type("show BaseUI/Canvas/PartsBalance"));
        Assert.Contains("\"13\"", World.Type("press Prestige/Year Button", "step 0.5", "show Prestige/Panel/Cost"));
        Assert.Contains("not drawn", World.Type("show Prestige/Year Button/Shake"));
        Assert.Contains("Star", World.Type("show Prestige/Badge")); // the badge of year 1

        // The program starts again: the run continued is in year 1 with its 5 parts.
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        World.Type("press Canvas/Continue", "step 2");
        Assert.Equal(1, Object.FindObjectOfType<PrestigeManager>().CurrentPrestigeLevel);
        Assert.Contains("amountField \"5\"", World.Type("show BaseUI/Canvas/PartsBalance"));
    }

    static string Text(string path) => World.Find(path).GetComponent<TextMeshProUGUI>().text;

    static string[] Page(string page) => World.Find("Canvas/Encyclopedia Holder/Encyclopedia/" + page).transform.Cast<Transform>()
        .Select(t => t.GetComponent<EncyclopediaIcon>()?.MyEntry.Id ?? t.name).ToArray();

    [Fact]
    public void J44_EncyclopediaAndSkins()
    {
        // A returning player's first day of a run: the team kills a walker, then holds its fire on a far corner until the
        // zombies have killed it; the run lost (which saves it), back to the menu.
        World.StartRun(4);
        var game = World.StartDay();
        bool walkerKilled = false;
        KillObserver.Instance.DestroyedDamagable += (d, k) => walkerKilled |= ((StupidEnemy)d).TypeStats.Id == "walker";
        for (int i = 0; i < 20 && !walkerKilled; i++) World.Type("step 1");
        World.Type("mouse 0 0", "action AttackPosition down");
        for (int i = 0; i < 60 && game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        World.Type("action AttackPosition up", "step 8", "press Canvas/EndGamePanel/BackToMenuButton", "step 3");

        // The encyclopedia opens on the skins, none met; the zombies' tab marks a new entry. Opened, the zombies' page holds
        // the walker met; its icon, highlighted first (keyboard/controller), is marked seen and its bubble shows.
        const string book = "Canvas/Encyclopedia Holder/Encyclopedia/", tab = book + "Tabs/Content/Tab(Clone)";
        World.Type("press Canvas/Encyclopedia Button", "step 1");
        Assert.Equal("ENCYCLOPEDIA/SKINS", Text(book + "TitleField"));
        Assert.Contains("0/2", Text(book + "unlockedAmountField"));
        Assert.Equal(new[] { "survivor" }, Page("leftPage"));
        Assert.Equal(new[] { "ranger" }, Page("rightPage"));
        Assert.True(World.Find(tab + "#2/New").activeSelf);
        World.Type($"press {tab}#2", "step 1");
        Assert.Equal("ENCYCLOPEDIA/ZOMBIES", Text(book + "TitleField"));
        Assert.Contains("1/1", Text(book + "unlockedAmountField"));
        Assert.Equal(new[] { "walker" }, Page("leftPage"));
        Assert.False(World.Find(book + "leftPage/Encyclopedia Icon(Clone)/NewEntryBubble").activeSelf);
        Assert.False(World.Find(tab + "#2/New").activeSelf);
        Assert.Equal("ZOMBIES/WALKER", Text("Canvas/Encyclopedia Holder/Info Bubble/TitleField"));

        // The weapons' tab holds the team's weapons met in the run: the pistols and the leader's rifle.
        World.Type($"press {tab}#4", "step 1");
        Assert.Equal("ENCYCLOPEDIA/WEAPONS", Text(book + "TitleField"));
        Assert.Contains("2/2", Text(book + "unlockedAmountField"));
        Assert.Equal("WEAPONS/PISTOL", Text("Canvas/Encyclopedia Holder/Info Bubble/TitleField"));

        // Back on the skins, a start skin clicked is chosen.
        World.Type($"press {tab}", "step 1", $"hover {book}rightPage/Encyclopedia Icon(Clone)", $"press {book}rightPage/Encyclopedia Icon(Clone)", "step 0.5");
        var skinUnlocks = Host.Scenes.SkinUnlocks;
        Assert.Equal("ranger", skinUnlocks.StartSkinId);
        Assert.True(World.Find(book + "rightPage/Encyclopedia Icon(Clone)/selectedSkinObject").activeSelf);

        // The next spread holds the add-code slot; a wrong code is refused, the right one unlocks and starts with its skin.
        World.Type($"press {book}SubPages/Next", "step 0.5");
        Assert.Equal(new[] { "Add Skin Code(Clone)" }, Page("leftPage"));
        Assert.Contains("2/2", Text(book + "SubPages/Page")); // the add-code slot alone fills the last spread
        const string code = "Canvas/Encyclopedia Holder/Code Entry/Panel/";
        World.Type($"hover {book}leftPage/Add Skin Code(Clone)", $"press {book}leftPage/Add Skin Code(Clone)", "step 0.5",
            $"type {code}Input = zombies", $"press {code}Confirm");
        Assert.Equal(Color.red, World.Find(code + "Context").GetComponent<TextMeshProUGUI>().color);
        Assert.Empty(skinUnlocks.UnlockedSkinIds);
        World.Type($"type {code}Input = brains", $"press {code}Confirm", "step 0.5");
        Assert.Equal(new[] { "ghost" }, skinUnlocks.UnlockedSkinIds);
        Assert.Equal("ghost", skinUnlocks.StartSkinId);
        Assert.Contains("1/3", Text(book + "unlockedAmountField"));
        Assert.Equal(new[] { "survivor" }, Page("leftPage"));

        // Closed, what was seen and chosen is kept in the save.
        World.Type($"press {book}Close", "step 0.5");
        Assert.False(World.Find(book.TrimEnd('/')).activeSelf);
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        Assert.Equal("ghost", Host.Scenes.SkinUnlocks.StartSkinId);
        Assert.Equal(new[] { "ghost" }, Host.Scenes.SkinUnlocks.UnlockedSkinIds);
        World.Type("press Canvas/Encyclopedia Button", "step 1");
        Assert.False(World.Find(tab + "#2/New").activeSelf); // the walker seen
        // The base items' tab in the new program: the medkit the run held, its bubble with its upgraded form's line.
        World.Type($"press {tab}#5", "step 1", $"hover {book}leftPage/Encyclopedia Icon(Clone)", "step 0.5");
        Assert.Equal("ITEMS/MEDKIT", Text("Canvas/Encyclopedia Holder/Info Bubble/TitleField"));
        Assert.Contains("ITEMS/MEDKIT_PLUS_DESCRIPTION", Text("Canvas/Encyclopedia Holder/Info Bubble/upgradeTextField"));
    }

    [Fact]
    public void J48_DaySummary()
    {
        // A run's first day: the squad holds its fire on a far corner until the zombies have killed the whole team.
        World.StartRun(4);
        var game = World.StartDay();
        var mission = game.MissionManager.SelectedMission;
        var parts = ((int)GameBalance.Instance.PartsBalance.Amount).ToString();
        World.Type("mouse 0 0", "action AttackPosition down");
        for (int i = 0; i < 60 && game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        World.Type("action AttackPosition up", "step 8");

        // The recap: day 1 with its mission, the parts held, the two survivors dead, and the defeat.
        World.Type("press Day Summary Button", "step 1");
        const string content = "Day Summary Holder/Day Summary/Scroll/Content/";
        var day = World.Find(content + "Day(Clone)");
        Assert.Single(World.Find(content.TrimEnd('/')).GetComponentsInChildren<DaySummary>());
        Assert.Equal("DAY 1", Text(content + "Day(Clone)/Day"));
        Assert.Equal(mission.Name.ToUpper(), day.GetComponentInChildren<MissionCardWithStatBars>().transform.Find("Title").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal(parts, Text(content + "Day(Clone)/Parts"));
        var survivors = day.transform.Find("Survivors").GetComponentsInChildren<DaySummarySurvivor>();
        Assert.Equal(2, survivors.Length);
        Assert.All(survivors, s => Assert.True(s.transform.Find("Dead").gameObject.activeSelf));
        Assert.True(World.Find(content + "Final Banner/Defeat").activeSelf);
        Assert.False(World.Find(content + "Final Banner/Victory").activeSelf);
    }
}
