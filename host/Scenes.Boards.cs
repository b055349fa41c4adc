// The boards and the win streak (J45). The Game scene: the wins tracker's notifier (a won run adds to the streak, a lost one
// ends it) and the rating panel's highscores button, which shows the run's board (the platform's, and the scene's own beside
// the panel). The menu: the win streak shown on Continue while a run is saved, and the win streaks' board behind its button.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The Game scene's part: the notifier, and the highscores button (the rating panel's divider) with its board.</summary>
        static void AddRunBoard(Transform canvas, GameObject highscores, PanelTweenSetting tween)
        {
            Make("WinsTrackerNotifier", null, typeof(WinsTrackerNotifier));
            var board = Board("Board", canvas, LeaderboardUi.BoardType.Dynamic, tween);
            var button = highscores.AddComponent<Button>();
            button.onClick.AddListener(highscores.AddComponent<HighscoreButton>().ShowLeaderboard);
            button.onClick.AddListener(() => { board.SetVisible(true); board.displayScoreForCurrentSelection(); });
        }

        /// <summary>The menu's part: the streak on Continue, and the "Win Streaks" button opening the streaks' board panel.</summary>
        static void AddWinStreaks(Transform canvas, GameObject continueButton)
        {
            var tween = ScriptableObject.CreateInstance<PanelTweenSetting>();
            tween.ExpandingDuration = tween.ShrinkingDuration = 0.1f;
            var streak = Ui("Win Streak", continueButton.transform);
            streak.SetActive(false);
            var display = streak.AddComponent<WinStreakDisplay>();
            Set(Set(display, "persistency", RunPersistency()), "needsRunInProgress", true);
            Set(Set(display, "hideable", Ui("Streak", streak.transform)), "textField", Ui<TextMeshProUGUI>("Text", streak.transform.Find("Streak")));
            streak.SetActive(true);

            var holder = Ui("Win Streaks", canvas, typeof(CanvasGroup));
            holder.SetActive(false);
            var panel = holder.AddComponent<WinStreakScoresPanel>();
            Set(Set(panel, "tweenSetting", tween), "canvasGroup", holder.GetComponent<CanvasGroup>());
            Set(Set(panel, "content", holder.transform), "SelectFirstItemOnOpen", false);
            Set(Board("Board", holder.transform, LeaderboardUi.BoardType.WinStreak, tween), "showScoresOnStart", true);
            AddCloseButton(panel, holder.transform);
            holder.SetActive(true);
            Ui("Win Streaks Button", canvas, typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.OpenPanel);
        }

        /// <summary>A board of that type: its title, the global and friends toggles, a line for each score (the player's own
        /// first), "loading" or "no scores".</summary>
        static LeaderboardUi Board(string name, Transform parent, LeaderboardUi.BoardType type, PanelTweenSetting tween)
        {
            var board = Ui(name, parent, typeof(CanvasGroup));
            board.SetActive(false);
            var ui = Set(Set(board.AddComponent<LeaderboardUi>(), "tweenSetting", tween), "canvasGroup", board.GetComponent<CanvasGroup>());
            Set(Set(ui, "boardType", type), "leaderboardTitleField", Ui<TextMeshProUGUI>("Title", board.transform));
            var global = Make("Global", board.transform, typeof(Toggle)).GetComponent<Toggle>();
            var friends = Make("Friends", board.transform, typeof(Toggle)).GetComponent<Toggle>();
            global.isOn = true;
            global.group = friends.group = board.AddComponent<ToggleGroup>();
            Set(Set(ui, "globalToggle", global), "friendsToggle", friends);
            Set(Set(ui, "target", Ui("Scores", board.transform).transform), "dailyDayObject", Ui("Day", board.transform));
            Set(Set(ui, "entryPrefab", ScoreLinePrefab("Score")), "ownEntryPrefab", ScoreLinePrefab("Own Score"));
            Set(Set(ui, "loadingPrefab", EngineLoop.CreatePrefab("Loading")), "emptyPrefab", EngineLoop.CreatePrefab("No Scores"));
            board.SetActive(true);
            return ui;
        }
    }
}
