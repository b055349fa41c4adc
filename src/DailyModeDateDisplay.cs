/*
 * Shows the start date of the current daily run as a short date in the current localization
 * culture, unless a caller has set a date by hand.
 */
using TMPro;
using UnityEngine;
public class DailyModeDateDisplay : MonoBehaviour
{
    private DailyModeController dailyController;
    private TextMeshProUGUI textField;
    private DailyModeInformation currentInformation;
    /// <summary>
    /// Once SetManualDate has been called, later daily information no longer changes the text of
    /// this instance.
    /// </summary>
    private bool manualDate = false;

    void Awake()
    {
        textField = GetComponent<TextMeshProUGUI>();
        
        dailyController = GameObjectSingleton<DailyModeController>.Instance;
        dailyController.DailyInformationReceived += OnDailyInformationReceived;
        // Applies any information that is already loaded, because the event only reports later
        // arrivals; null information leaves the text unchanged.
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
        if (manualDate)
        {
            return;
        }

        currentInformation = info;
        if (currentInformation == null)
        {
            return;
        }

        DisplayDate(info.StartTime);
    }

    public void SetManualDate(System.DateTime date)
    {
        manualDate = true;
        DisplayDate(date);
    }

    void DisplayDate(System.DateTime date)
    {
        var culture = I2.Loc.LocalizationManager.CurrentCulture;
        // The "d" format gives the culture's short date pattern.
        textField.text = date.ToString("d", culture);
    }
}
