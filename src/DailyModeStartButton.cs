/*
 * Enables the daily mode start button only after checking the daily leaderboard for an existing
 * score from the local player. Each time the parent panel opens, a one-entry score query runs. Its
 * result enables the button, enables it with a warning and blocks score submission, or disables it
 * and retries a second later. The retry tween is killed when the panel closes or the object is
 * destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.Social;
using DG.Tweening;
using UnityEngine.SocialPlatforms;

public class DailyModeStartButton : MonoBehaviour
{
    [SerializeField] private GameObject existingScoreTextObject;
	private Button button;
	private CanvasGroup canvasGroup;
	private AbstractExpandablePanel parentPanel;
	private DailyModeController dailyModeController;

	/// <summary>
	/// Holds the pending one-second retry so closing or destroying can cancel it.
	/// </summary>
	private Tween recheckingTween = null;
	
	void Start()
	{
		dailyModeController = GameObjectSingleton<DailyModeController>.Instance;
		button = GetComponent<Button>();
		canvasGroup = GetComponent<CanvasGroup>();
		parentPanel = GetComponentInParent<AbstractExpandablePanel>();
		parentPanel.OnOpenStateChanged += OnPanelStateChanged;
		// Runs the check at once if the panel is already open when this starts.
		OnPanelStateChanged(parentPanel.IsExpanded);
	}
	
	void OnDestroy()
	{
		recheckingTween?.Kill();
		if (parentPanel != null)
		{
			parentPanel.OnOpenStateChanged -= OnPanelStateChanged;
		}
	}
	
	void OnPanelStateChanged(bool open)
	{
		if (open)
		{
			CheckForExistingScore();
		}
		else
		{
			recheckingTween?.Kill();
		}
	}
	
	private void CheckForExistingScore()
	{
        // Submission is allowed again before each query, and only a found local score turns it
        // off.
        dailyModeController.ScoreSubmissionAllowed = true;
        // Asks for the top global all-time entry of the daily leaderboard, which is enough to tell
        // an empty board from one with scores.
        SocialAccess.Instance.LoadScores(LeaderboardManager.dailyLeaderboard, UserScope.Global, TimeScope.AllTime, new Range(1, 1), (success, leaderboard) =>
        {
            // A missing leaderboard or score list keeps the button disabled and retries after one
            // second.
            if (leaderboard?.scores == null)
            {
                SetButtonActive(false);
                recheckingTween = DOVirtual.DelayedCall(1, () => CheckForExistingScore());
                return;
            }
            // An empty board means no one has scored yet, so the button is enabled without a
            // warning.
            if (leaderboard.scores.Length == 0)
            {
                NoErrors();
                return;
            }

            // Uses the id from the local score when there is one, and otherwise the platform's
            // local user.
            var myId = leaderboard.localUserScore == null ? SocialPlatformFactory.Instance.localUser.id : leaderboard.localUserScore.userID;
            var profilesToPreFetch = new List<string>(leaderboard.scores.Where(e => e != null).Select(e => $"{e.userID}")) { myId }.ToArray();

            SocialPlatformFactory.Instance.LoadUsers(profilesToPreFetch, (IUserProfile[] userProfiles) =>
            {
                // The decision waits until the profiles have loaded and depends only on whether a
                // local score exists.
                var showWarning = leaderboard.localUserScore != null;
                if (showWarning)
                {
                    dailyModeController.ScoreSubmissionAllowed = false;
                }

                if (showWarning)
                {
                    ExistingScoreWarning();
                    return;
                }
                NoErrors();
            });
        });
	}

    private void ExistingScoreWarning()
    {
        SetButtonActive(true, true);
    }

    private void NoErrors()
    {
        SetButtonActive(true);
    }

    private void SetButtonActive(bool active, bool showWarning = false)
    {
        button.interactable = active;
        // A disabled button is faded to almost invisible rather than hidden.
        canvasGroup.alpha = active ? 1f : .05f;
        existingScoreTextObject.SetActive(showWarning);
    }
}
