/*
 * Shows a leaderboard panel. It picks the leaderboard ID from the board type and the current game
 * mode, then loads ranks 1–100 for the friends or global scope through SocialAccess. It then loads
 * the profiles of those score owners and fills the target transform with entries. While a query
 * runs, and whenever LeaderboardManager reports that a highscore submission has started, the
 * target is cleared and a loading prefab is shown. Finishing a submission or switching either
 * toggle fetches again. Visibility is a canvas group fade that also switches raycast blocking and
 * interactivity.
 */
using DG.Tweening;
using ZENRIVAN.Social;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;
using UnityEngine.UI;

public class LeaderboardUi : MonoBehaviour {
	// Transitions
	[Header("Transitions")]
	[SerializeField] private PanelTweenSetting tweenSetting;
	[SerializeField] private CanvasGroup canvasGroup;
	[SerializeField] private GameObject dailyDayObject;
	[SerializeField] private TextMeshProUGUI leaderboardTitleField;
    
	// Interactivity
	[Header("Interactivity")]
	[SerializeField] private Toggle friendsToggle;
	[SerializeField] private Toggle globalToggle;

	// Prefabs
	[Header("Prefabs")]
	[SerializeField] private HighscoreUIEntry entryPrefab;

	[SerializeField] private GameObject loadingPrefab;
	[SerializeField] private GameObject emptyPrefab;
	[SerializeField] private HighscoreUIEntry ownEntryPrefab;
	[SerializeField] private Transform target;

	// Board Settings
	[Header("Board Settings")]
	[SerializeField] private BoardType boardType;
	/// <summary>
	/// Dynamic follows the current mode: daily if daily mode is active, chaos if the run
	/// specialization is ChaosRunSpecialization. The other values pin one board.
	/// </summary>
	[System.Serializable] public enum BoardType { Dynamic, AlwaysStandard, AlwaysDaily, WinStreak, Challengepath};
	[SerializeField] private bool showScoresOnStart;
	
	private LeaderboardManager lbManager;

	private void OnEnable () {
		lbManager = FindObjectOfType<LeaderboardManager>();
		lbManager.FinishedSubmittingHighscore += SubmittedHighscore;
		lbManager.StartedSubmittinHighscore += StartedSubmittingHighscore;
	}

	private void OnDisable () {
		if (lbManager == null) { return; }
		lbManager.FinishedSubmittingHighscore -= SubmittedHighscore;
		lbManager.StartedSubmittinHighscore -= StartedSubmittingHighscore;
	}

	private void RefreshHeading () {
		// Unity's overloaded equality makes this true once the component is destroyed, so late
		// calls from callbacks do nothing.
		if (this == null) { return; }
		// Lock daily states
		bool dailyColorLocked = boardType == BoardType.AlwaysDaily || (boardType == BoardType.Dynamic && GameObjectSingleton<DailyModeController>.Instance.Active);
		bool challengePathLocked = boardType == BoardType.Challengepath || (boardType == BoardType.Dynamic && GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization is ChaosRunSpecialization);
		// The daily marker is shown whenever the daily board applies; the title then uses this
		// priority: win streak, then chaos, then daily versus standard.
		dailyDayObject.SetActive(dailyColorLocked);
		if (boardType == BoardType.WinStreak) {
			leaderboardTitleField.text = Loca.Get("interface/leaderboard_win_streaks").ToUpper();
			return;
		}
		if (challengePathLocked) {
			leaderboardTitleField.text = Loca.Get("specialization/chaos").ToUpper();
			return;
		}
		leaderboardTitleField.text = dailyColorLocked ?
			Loca.Get("interface/daily_mode_leaderboard").ToUpper() :
			Loca.Get("interface/leaderboard").ToUpper();
	}

    private void Start() {
	    RefreshHeading();
		friendsToggle.onValueChanged.AddListener(toggleChanged);
		globalToggle.onValueChanged.AddListener(toggleChanged);
		if (showScoresOnStart) {
			displayScoreForCurrentSelection();
		}
		else {
			// With showScoresOnStart off, the panel starts faded out and non-interactive, and no
			// scores are fetched.
			SetVisible(false);
		}
	}

	public void SetVisible(bool visible) {
		// Stops any fade still running so that quick show/hide calls don't fight over alpha.
		canvasGroup.DOKill();
		canvasGroup.DOFade(visible ? 1 : 0, visible ? tweenSetting.ExpandingDuration : tweenSetting.ShrinkingDuration)
			.SetEase(visible ? tweenSetting.ExpandingEase : tweenSetting.ShrinkingEase);
		canvasGroup.blocksRaycasts = visible;
		canvasGroup.interactable = visible;
		if (visible) {
			// Showing resets the scope to global; if that changes the toggle, its onValueChanged
			// listener triggers a fetch.
			globalToggle.isOn = true;
		}
	}

    private void toggleChanged (bool arg0) { displayScoreForCurrentSelection(); }

	public void displayScoreForCurrentSelection () { FetchAndDisplayScores(currentUserScope(), TimeScope.AllTime); }

	private void StartedSubmittingHighscore () { ShowLoading(); }

	private void SubmittedHighscore (bool b) { displayScoreForCurrentSelection(); }

	private UserScope currentUserScope () { return globalToggle.isOn ? UserScope.Global : UserScope.FriendsOnly; }

	/// <summary>
	/// An empty string means no override. A non-empty value replaces the chosen ID on every later
	/// fetch, but it does not bypass the early return when the daily board is unavailable.
	/// </summary>
	private string forcedLeaderboard = "";
	public void SetForcedLeaderboard (string _forced) {
		forcedLeaderboard = _forced;
	}

	public void FetchAndDisplayScores (UserScope userScope, TimeScope timeScope) {
		ShowLoading();
		string currentLeaderboardId = LeaderboardManager.leaderboardId;

		// Lock daily states
		bool dailyColorLocked = boardType == BoardType.AlwaysDaily || (boardType == BoardType.Dynamic && GameObjectSingleton<DailyModeController>.Instance.Active);
		bool challengePathLocked = boardType == BoardType.Challengepath || (boardType == BoardType.Dynamic && GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization is ChaosRunSpecialization);

		// Order matters: WinStreak wins over daily, and daily wins over chaos. For example,
		// Dynamic with daily mode active and a chaos specialization queries the daily board.
		if (boardType == BoardType.WinStreak) { currentLeaderboardId = LeaderboardManager.winStreakLeaderboard; }
		else if (dailyColorLocked) {
			if (LeaderboardManager.dailyLeaderboardAvailable) {
				currentLeaderboardId = LeaderboardManager.dailyLeaderboard;
			} else {
				// With no daily board available, an empty placeholder is shown and no query is
				// made.
				clearTarget();
				if (emptyPrefab != null) {
					Instantiate (emptyPrefab, target);
				}
				return;
			}
		}
		else if (challengePathLocked) {
			currentLeaderboardId = LeaderboardManager.challengePathLeaderboard;
		}

		if (forcedLeaderboard != "") {
			currentLeaderboardId = forcedLeaderboard;
		}

		SocialAccess.Instance.LoadScores (currentLeaderboardId, userScope, timeScope, new Range(1, 100), (bool s, ILeaderboard l) => {
			// The callback can arrive after the panel or target has been destroyed; it then
			// returns without touching the UI.
			if (target == null || target.Equals(null)) { return; }

			var leaderboardClone = l;
			// Null scores leave the loading indicator in place.
			if (leaderboardClone.scores == null) { return; }
			if (leaderboardClone.scores.Length == 0) {
				clearTarget();
				if (emptyPrefab != null) {
					Instantiate (emptyPrefab, target);
				}
				return;
			}

			// The local user's ID comes from localUserScore if present, else from the platform's
			// local user. It is appended so their profile loads even when they are outside the top
			// 100.
			string localUserId = (leaderboardClone.localUserScore == null ? SocialPlatformFactory.Instance.localUser.id : leaderboardClone.localUserScore.userID);
			// Null score entries are skipped when collecting IDs.
			var scoreIds = new List<string> (from e in leaderboardClone.scores where e != null select e.userID.ToString ()) { localUserId }.ToArray ();

			SocialPlatformFactory.Instance.LoadUsers (scoreIds, userProfiles => {
				if (target == null || target.Equals(null)) { return; }
				// Clears the loading indicator just before the entries are added.
				clearTarget ();
				// The own entry goes first using ownEntryPrefab, followed by every returned score,
				// so the local user appears twice when they are within the loaded range.
				if (leaderboardClone.localUserScore != null) { createHighscoreEntry (leaderboardClone.localUserScore, ownEntryPrefab, userProfiles); }
				foreach (var score in leaderboardClone.scores) { createHighscoreEntry (score, entryPrefab, userProfiles); }
			});
		});
	}

	public void ShowLoading () {
		RefreshHeading();
		clearTarget ();
		if (loadingPrefab != null) {
			Instantiate (loadingPrefab, target);
		}
	}

	private void createHighscoreEntry (IScore score, HighscoreUIEntry overridePrefab, IUserProfile[] users) {
		// A null override prefab falls back to entryPrefab.
		var entry = Instantiate (overridePrefab == null ? entryPrefab : overridePrefab, target);
		// Entries whose user ID matches no loaded profile are shown as "unknown".
		string username = "unknown";
		var u = users.FirstOrDefault (user => user.id == score.userID);
		if (u != null) { username = u.userName; }
		entry.Setup (score, username);
	}

	private void clearTarget () {
		if (target == null) { return; } // object was deleted
		// Children are copied to an array before destroying them, so the loop does not walk the
		// hierarchy while it changes.
		foreach (var e in target.Cast<Transform>().ToArray()) { if (e != null) Destroy (e.gameObject); }
	}
}
