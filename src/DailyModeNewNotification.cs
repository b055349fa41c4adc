/*
 * Shows a "new daily run" badge while the current daily run starts on a different calendar day
 * than the one last recorded as seen. That day is loaded from the encrypted save at Start and
 * written back when the daily panel opens, which hides the badge again. The component turns its
 * own GameObject on and off, and its event subscriptions stay in place while it is inactive.
 */
using System;
using ZENRIVAN.SaveX;
using UnityEngine;

public class DailyModeNewNotification : MonoBehaviour
{
    private DailyModePanel dailyPanel;
    private DailyModeController dailyController;

    private DailyModeInformation currentInformation;
    DateTime lastSeenDate;

    void Start()
    {
        // When the saved string is missing or does not parse, TryParse leaves the default
        // DateTime, so any real run counts as new.
        DateTime.TryParse(SaveFactory.CryptedSaveFile.GetString("LastDailyMode", ""), out lastSeenDate);
        dailyPanel = FindObjectOfType<DailyModePanel>();
        dailyPanel.OnOpenStateChanged += OnDailyPanelStateChanged;

        dailyController = GameObjectSingleton<DailyModeController>.Instance;
        dailyController.DailyInformationReceived += OnDailyInformationReceived;
        // The badge is hidden first and shown again only if the current information proves a new
        // day.
        gameObject.SetActive(false);
        OnDailyInformationReceived(dailyController.CurrentDailyModeInformation);
    }

    void OnDestroy()
    {
        if (dailyController != null)
        {
            dailyController.DailyInformationReceived -= OnDailyInformationReceived;
        }
        if (dailyPanel != null)
        {
            dailyPanel.OnOpenStateChanged -= OnDailyPanelStateChanged;
        }
    }

    void OnDailyInformationReceived(DailyModeInformation info)
    {
        //hide by default since if there is no new information we keep it hidden
        currentInformation = info;
        gameObject.SetActive(false);

        if (currentInformation == null)
        {
            return;
        }

        // Only the date part is compared, so a different start time on the same day does not show
        // the badge.
        if (lastSeenDate.Date != info.StartTime.Date)
        {
            gameObject.SetActive(true);
        }
    }

    void OnDailyPanelStateChanged(bool open)
    {
        if (open)
        {
            SetTodaysRunAsSeen();
        }
    }

    /// <summary>
    /// Does nothing without information or when that day is already recorded; otherwise it saves
    /// the day right away and hides the badge.
    /// </summary>
    void SetTodaysRunAsSeen()
    {
        if (currentInformation == null)
        {
            return;
        }
        if (lastSeenDate.Date == currentInformation.StartTime.Date)
        {
            return;
        }

        lastSeenDate = currentInformation.StartTime.Date;
        // The date is saved as text under the same key that Start reads back.
        SaveFactory.CryptedSaveFile.SetString("LastDailyMode", lastSeenDate.ToString());
        SaveFactory.CryptedSaveFile.Save();

        gameObject.SetActive(false);
    }
}
