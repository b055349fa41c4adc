// Jobs J44, J46, J48: encyclopedia and skins, prestige, the day summary of a run.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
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
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        var panel = Object.FindObjectOfType<EncyclopediaPanel>();
        EngineLoop.Step(0.05f);
        var skins = panel.Categories[0];
        var persistency = Host.Scenes.EncyclopediaStates;
        persistency.SetUnlockState(skins.Contents[0], true); // a survivor with the "survivor" skin was met

        World.Find("Canvas/Encyclopedia Button").GetComponent<Button>().Press();
        EngineLoop.Run(1f);
        const string book = "Canvas/Encyclopedia Holder/Encyclopedia/";
        Assert.Contains("1/2", Text(book + "unlockedAmountField"));
        Assert.Equal(new[] { "survivor" }, Page("leftPage"));
        Assert.Equal(new[] { "ranger" }, Page("rightPage"));

        // The first icon is highlighted on opening (keyboard/controller): the new entry is marked seen, its bubble shows.
        var survivorIcon = World.Find(book + "leftPage").GetComponentInChildren<EncyclopediaIcon>();
        Assert.Equal(EncyclopediaUnlockState.Seen, persistency.GetUnlockedState(survivorIcon.MyEntry));
        Assert.False(World.Find(book + "leftPage/Encyclopedia Icon(Clone)/NewEntryBubble").activeSelf);
        Assert.Equal("SKINS/SURVIVOR", Text("Canvas/Encyclopedia Holder/Info Bubble/TitleField"));

        // Pressing a start skin chooses it.
        var rangerIcon = World.Find(book + "rightPage").GetComponentInChildren<EncyclopediaIcon>();
        EventSystem.current.SetSelectedGameObject(rangerIcon.gameObject);
        rangerIcon.MyButton.Press();
        var skinUnlocks = Host.Scenes.SkinUnlocks;
        Assert.Equal("ranger", skinUnlocks.StartSkinId);
        Assert.True(World.Find(book + "rightPage/Encyclopedia Icon(Clone)/selectedSkinObject").activeSelf);

        // The next spread holds the add-code slot; a wrong code is refused, the right one unlocks and starts with its skin.
        World.Find(book + "SubPages/Next").GetComponent<Button>().Press();
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { "Add Skin Code(Clone)" }, Page("leftPage"));
        Assert.Contains("2/2", Text(book + "SubPages/Page")); // the add-code slot alone fills the last spread
        var codeButton = World.Find(book + "leftPage/Add Skin Code(Clone)");
        EventSystem.current.SetSelectedGameObject(codeButton);
        codeButton.GetComponent<Button>().Press();
        EngineLoop.Run(0.5f);
        var input = World.Find("Canvas/Encyclopedia Holder/Code Entry/Panel/Input").GetComponent<TMP_InputField>();
        var confirm = World.Find("Canvas/Encyclopedia Holder/Code Entry/Panel/Confirm").GetComponent<Button>();
        input.text = "zombies";
        confirm.Press();
        Assert.Equal(Color.red, World.Find("Canvas/Encyclopedia Holder/Code Entry/Panel/Context").GetComponent<TextMeshProUGUI>().color);
        Assert.Empty(skinUnlocks.UnlockedSkinIds);
        input.text = "brains";
        confirm.Press();
        Assert.Equal(new[] { "ghost" }, skinUnlocks.UnlockedSkinIds);
        Assert.Equal("ghost", skinUnlocks.StartSkinId);
        EngineLoop.Run(0.5f);
        Assert.Contains("2/3", Text(book + "unlockedAmountField"));
        Assert.Equal(new[] { "survivor" }, Page("leftPage"));

        // The zombie tab shows its category.
        var tabs = World.Find(book + "Tabs/Content").GetComponentsInChildren<Toggle>();
        tabs[1].Press();
        Assert.Equal("ENCYCLOPEDIA/ZOMBIES", Text(book + "TitleField"));
        Assert.Equal(new[] { "walker" }, Page("leftPage"));

        // What was seen and chosen is kept in the save.
        panel.HandleCancelButton();
        EngineLoop.Run(0.5f);
        World.Reboot();
        World.Load(Host.Scenes.MainMenu);
        panel = Object.FindObjectOfType<EncyclopediaPanel>();
        Assert.Equal("ghost", Host.Scenes.SkinUnlocks.StartSkinId);
        Assert.Equal(new[] { "ghost" }, Host.Scenes.SkinUnlocks.UnlockedSkinIds);
        Assert.Equal(EncyclopediaUnlockState.Seen, Host.Scenes.EncyclopediaStates.GetUnlockedState(panel.Categories[0].Contents[0]));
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
