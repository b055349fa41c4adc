/*
 * Lets the player step the daily leaderboard back and forth one day at a time, between a fixed
 * earliest date and the current daily run's start. Each new daily information and each opening of
 * the parent panel resets the view to today. Every step goes through ReloadCurrentDate, which
 * updates the buttons, the date label and the leaderboard shown.
 */
using ZENRIVAN.Social;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class DailyModeLeaderboardNavigation : MonoBehaviour
{
    /// <summary>
    /// These parts make up the earliest date the previous button can reach.
    /// </summary>
    private const int earliestYear = 2019;
    private const int earliestMonth = 06;
    private const int earliestDay = 21;

	[SerializeField] private GameObject nextButton;
    [SerializeField] private GameObject previousButton;
	private AbstractExpandablePanel parentPanel;
	private DailyModeController dailyController;

    private DateTime todaysDate;
    private DateTime currentDate;
    private DateTime earliestDate;
    
	[SerializeField] private DailyModeDateDisplay dateDisplay;
    private LeaderboardUi leaderboard;
	
	void Start()
	{
		leaderboard = GetComponentInParent<LeaderboardUi>();
		earliestDate = new DateTime(earliestYear, earliestMonth, earliestDay);
		
		parentPanel = GetComponentInParent<AbstractExpandablePanel>();
		parentPanel.OnOpenStateChanged += OnPanelStateChanged;
		dailyController = GameObjectSingleton<DailyModeController>.Instance;
		dailyController.DailyInformationReceived += RecievedDailyInformation;
		RecievedDailyInformation(dailyController.CurrentDailyModeInformation);
	}
	
	void OnDestroy()
	{
		if (parentPanel != null)
		{
			parentPanel.OnOpenStateChanged -= OnPanelStateChanged;
		}
		if (dailyController != null)
		{
			dailyController.DailyInformationReceived -= RecievedDailyInformation;
		}
	}
	
	void OnPanelStateChanged(bool open)
	{
		if (!open)
		{
			return;
		}		
		// Opening the panel always returns the view to today's run.
		RecievedDailyInformation(dailyController.CurrentDailyModeInformation);
	}
	
	void RecievedDailyInformation(DailyModeInformation info)
	{
		if(info == null)
		{
			return;
		}

		// Today's date and the viewed date both take the run's start time, so the next button
		// starts out hidden.
		todaysDate = info.StartTime;
        currentDate = todaysDate;
		ReloadCurrentDate();
	}
	
	/// <summary>
	/// The step methods do not check bounds themselves; the range is kept only because the buttons
	/// are hidden at its ends.
	/// </summary>
	public void HandlePreviousButton()
    {
        currentDate = currentDate.AddDays(-1);
        ReloadCurrentDate();
    }
	
    public void HandleNextButton()
    {
        currentDate = currentDate.AddDays(1);
        ReloadCurrentDate();
    }

    public void ReloadCurrentDate()
    {
        // The next button is shown only when the viewed date differs from today's, and the
        // previous button only when it differs from the earliest date.
        nextButton.SetActive(currentDate != todaysDate);
        previousButton.SetActive(currentDate != earliestDate);
        dateDisplay.SetManualDate(currentDate);
        // The date label is switched to manual mode, then the leaderboard is forced to that day's
        // id and its scores are reloaded.
        string leaderboardId = LeaderboardManager.dailyLeaderboardFor(currentDate);
        leaderboard.SetForcedLeaderboard(leaderboardId);
        leaderboard.displayScoreForCurrentSelection();
    }
}
