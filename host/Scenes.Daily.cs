// The daily challenge (job J05). In the menu: the controller that asks the daily server for today's seed and picks the
// day's item, power, two start skins (of the run's skins) and four leader buffs; the daily panel (Canvas/Daily opens
// it) that shows them, warns of a score already on the day's board and starts the seeded run; and, in the panel, the
// day's board with its date and the way to past days. In both scenes the leaderboard manager: in the Game scene it
// reports the run's score (its run rater's) to the day's board.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The menu's daily challenge under the canvas, asking the daily server at DailyInfoProvider.</summary>
        static void AddDaily(Transform canvas)
        {
            var go = Make("DailyMode", null);
            go.SetActive(false);
            var controller = go.AddComponent<DailyModeController>();
            Set(Set(controller, "dailyInfoProvider", DailyInfoProvider), "connectionTimeout", new TimeoutTimer());
            Set(controller, "itemList", Set(ScriptableObject.CreateInstance<BaseItemList>(), "objects", GameItemKinds()));
            Set(controller, "powerList", Set(ScriptableObject.CreateInstance<SpecialPowerList>(), "objects", new ScriptableObject[] { Power("airstrike"), Power("heal") }));
            Set(controller, "skinList", RunPersistency().Skins);
            var tiers = new LeaderBuffTier[4];
            for (int i = 0; i < tiers.Length; i++)
                tiers[i].availableLeaderBuffs = new AbstractCharacterBoostEffect[] { Set(Set(ScriptableObject.CreateInstance<LeaderMaxHPModifier>(), "amount", 5 * (i + 1)), "name", "leader/max_hp_" + (i + 1)) };
            Set(controller, "tieredLeaderBoosts", tiers);
            Set(controller, "signatureFilters", new RunSpecializationSignatureFilter[0]);
            Set(controller, "unlockedFilters", new UnlockedScriptableObjectFilter[0]);
            go.SetActive(true);
            Make("LeaderboardManager", null, typeof(LeaderboardManager));

            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.2f;
            var root = Make("Daily Mode", canvas, typeof(RectTransform), typeof(CanvasGroup));
            root.SetActive(false);
            var panel = Set(Set(root.AddComponent<DailyModePanel>(), "canvasGroup", root.GetComponent<CanvasGroup>()), "tweenSetting", tween);
            Set(panel, "SelectFirstItemOnOpen", false); // the panel's icons are shown, not chosen
            var main = Make("Main", root.transform);
            Set(Set(panel, "mainPanel", main), "iconContainer", Make("Items", main.transform).transform);
            Set(Set(panel, "characterContainer", Make("Survivors", main.transform).transform), "buffsContainer", Make("Leader Buffs", main.transform).transform);
            Set(Set(panel, "iconPrefab", DailyIconPrefab("Icon")), "characterPrefab", DailyIconPrefab("Survivor"));
            Set(panel, "connectingMessage", Ui<TextMeshProUGUI>("Connecting", root.transform));
            Set(Set(panel, "connectionErrorMessage", Make("Connection Error", root.transform)), "versionErrorMessage", Make("Version Error", root.transform));
            var reconnect = Make("Reconnect", root.transform, typeof(Button), typeof(ReconnectDailyButton));
            reconnect.GetComponent<Button>().onClick.AddListener(reconnect.GetComponent<ReconnectDailyButton>().DoReconnect);
            Set(panel, "ReconnectButton", reconnect);
            var start = Make("Start", root.transform, typeof(Button), typeof(CanvasGroup));
            Set(start.AddComponent<DailyModeStartButton>(), "existingScoreTextObject", Make("Existing Score", start.transform));
            start.GetComponent<Button>().onClick.AddListener(panel.HandleConfirmButton);
            Set(panel, "newRunButton", start);
            AddCloseButton(panel, root.transform);
            AddDailyBoard(root.transform, tween);
            root.SetActive(true);
            panel.ClosePanel(true); // a closed panel: faded out, then inactive until it is opened
            Make("Daily", canvas, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.OpenPanel);
        }

        /// <summary>The fading panel's Close under the parent: its cancel (HandleCancelButton), shown while the panel is open.</summary>
        static void AddCloseButton(AbstractFadingInventoryPanel panel, Transform parent)
        {
            var close = Make("Close", parent, typeof(Button)).GetComponent<Button>();
            close.onClick.AddListener(panel.HandleCancelButton);
            Set(panel, "CancelButton", close);
        }

        /// <summary>An icon of the daily panel: a picture and a name; pointing at it shows its entry in the info bubble.</summary>
        static GenericDisplayItem DailyIconPrefab(string name)
        {
            var prefab = EngineLoop.CreatePrefab(name);
            var icon = prefab.AddComponent<RectTransform>().gameObject.AddComponent<GenericDisplayItem>();
            Set(Set(icon, "iconField", Ui<Image>("Picture", prefab.transform)), "nameField", Ui<TextMeshProUGUI>("Name", prefab.transform));
            var selectable = prefab.AddComponent<DailyModeIcon>();
            selectable.MyButton = prefab.AddComponent<Button>();
            selectable.bubbleAnchorPoint = prefab.transform;
            Set(prefab.AddComponent<SelectableIconEvents>(), "selectableIcon", selectable); // pointing at it shows its entry in the info bubble
            return icon;
        }

        /// <summary>The day's board in the daily panel: its title, the day's date with the previous and next day, the global
        /// and friends toggles, and a line for each score (the player's own first), "loading" or "no scores".</summary>
        static void AddDailyBoard(Transform parent, PanelTweenSetting tween)
        {
            var board = Make("Board", parent, typeof(RectTransform), typeof(CanvasGroup));
            board.SetActive(false);
            var ui = Set(Set(board.AddComponent<LeaderboardUi>(), "tweenSetting", tween), "canvasGroup", board.GetComponent<CanvasGroup>());
            Set(Set(ui, "boardType", LeaderboardUi.BoardType.AlwaysDaily), "showScoresOnStart", true);
            Set(ui, "leaderboardTitleField", Ui<TextMeshProUGUI>("Title", board.transform));
            var global = Make("Global", board.transform, typeof(Toggle)).GetComponent<Toggle>();
            var friends = Make("Friends", board.transform, typeof(Toggle)).GetComponent<Toggle>();
            global.isOn = true;
            global.group = friends.group = board.AddComponent<ToggleGroup>();
            Set(Set(ui, "globalToggle", global), "friendsToggle", friends);
            Set(ui, "target", Make("Scores", board.transform, typeof(RectTransform)).transform);
            Set(Set(ui, "entryPrefab", ScoreLinePrefab("Score")), "ownEntryPrefab", ScoreLinePrefab("Own Score"));
            Set(Set(ui, "loadingPrefab", EngineLoop.CreatePrefab("Loading")), "emptyPrefab", EngineLoop.CreatePrefab("No Scores"));

            var day = Make("Day", board.transform);
            Set(ui, "dailyDayObject", day);
            var navigation = day.AddComponent<DailyModeLeaderboardNavigation>();
            var date = Ui("Date", day.transform, typeof(TextMeshProUGUI)).AddComponent<DailyModeDateDisplay>();
            Set(Set(navigation, "dateDisplay", date), "previousButton", Make("Previous", day.transform, typeof(Button)));
            Set(navigation, "nextButton", Make("Next", day.transform, typeof(Button)));
            day.transform.Find("Previous").GetComponent<Button>().onClick.AddListener(navigation.HandlePreviousButton);
            day.transform.Find("Next").GetComponent<Button>().onClick.AddListener(navigation.HandleNextButton);
            board.SetActive(true);
        }

        /// <summary>A board's line: the rank and the player's name, and the score.</summary>
        static HighscoreUIEntry ScoreLinePrefab(string name)
        {
            var line = EngineLoop.CreatePrefab(name).AddComponent<RectTransform>().gameObject.AddComponent<HighscoreUIEntry>();
            Set(Set(line, "titleTextField", Ui<TextMeshProUGUI>("Name", line.transform)), "scoreTextField", Ui<TextMeshProUGUI>("Value", line.transform));
            return Set(Set(line, "RankingNameColors", new[] { Color.yellow, Color.white }), "rankingColor", Color.gray);
        }

        /// <summary>The Game scene's leaderboard manager: it reports the score of the scene's run rater to the run's board
        /// (the day's, on a daily run) as days start and are won and when the run ends.</summary>
        static void AddLeaderboardManager(RunRater runRater) =>
            Set(Make("LeaderboardManager", null, typeof(LeaderboardManager)).GetComponent<LeaderboardManager>(), "runRater", runRater);
    }
}
