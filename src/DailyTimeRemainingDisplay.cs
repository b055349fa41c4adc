/*
 * Shows the time left in the current daily run, but only while the UTC calendar day is the run's
 * start day and the panel is open. Daily information updates the start and end times, and Update
 * recomputes the remaining time every frame.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
public class DailyTimeRemainingDisplay : MonoBehaviour
{
    [SerializeField] private AbstractExpandablePanel panel;
    /// <summary>
    /// A localization key whose text contains a format slot for the time string.
    /// </summary>
    [SerializeField] private string baseString;
    
    private DailyModeController dailyController;
    private TextMeshProUGUI textField;
    private DailyModeInformation currentInformation;
    public bool validDate;

    System.DateTime serverDate, serverEndDate, localUniversal;
    System.TimeSpan timeRemaining;

    void Start()
    {
        textField = GetComponent<TextMeshProUGUI>();

        dailyController = GameObjectSingleton<DailyModeController>.Instance;
        dailyController.DailyInformationReceived += OnDailyInformationReceived;
        OnDailyInformationReceived(dailyController.CurrentDailyModeInformation);
    }

    void OnDestroy()
    {
        if (dailyController != null)
        {
            dailyController.DailyInformationReceived -= OnDailyInformationReceived;
        }
    }

    void OnDailyInformationReceived(DailyModeInformation info)
    {
        currentInformation = info;
        if (currentInformation == null)
        {
            return;
        }

        serverDate = currentInformation.StartTime;
        serverEndDate = currentInformation.EndTime;
    }

    void Update()
    {
        if(currentInformation == null)
        {
            return;
        }
        // Without an assigned panel the text updates every frame; with one it updates only while
        // the panel is expanded.
        if (panel != null && !panel.IsExpanded)
        {
            return;
        }


        localUniversal = System.DateTime.UtcNow;
        // Year, month and day of UTC now must all match the run's start; on any other day the text
        // is cleared.
        validDate = localUniversal.Day == serverDate.Day && localUniversal.Month == serverDate.Month && localUniversal.Year == serverDate.Year;
        // The end time minus UTC now; for example, an end three hours and five minutes away gives
        // a remaining time of 3:05.
        timeRemaining = serverEndDate - localUniversal;

        RefreshDisplay();
    }

    void RefreshDisplay()
    {
        if(validDate)
        {
            // Builds hours and two-digit minutes, such as "3:05", from the remaining time.
            string timeString = timeRemaining.Hours + ":" + timeRemaining.Minutes.ToString("00");
            textField.text = string.Format(Loca.Get(baseString), timeString);
        }
        else
        {
            textField.text = "";
        }
    }
}
