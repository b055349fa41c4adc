/*
 * Shows the current win streak once at Start, either as a bare number or as a localized label.
 * Whether it is shown depends on whether a run is in progress and on whether a zero streak should
 * appear; when it is hidden, the hideable object is turned off and nothing is written. The
 * localized form also redraws on language changes.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// A component to display the current win streak.
/// </summary>
public class WinStreakDisplay : MonoBehaviour
{
    [SerializeField]
    private RunPersistencyManager persistency;

    [SerializeField]
    private bool needsRunInProgress;

    [SerializeField]
    private bool displayWhenZero;

    [SerializeField]
    private bool onlyFormatNumber;

    [SerializeField]
    private GameObject hideable;

    [SerializeField]
    private TextMeshProUGUI textField;

    private WinsTracker winsTracker;

    private void Start()
    {
        winsTracker = GameObjectSingleton<WinsTracker>.Instance;

        // The display is relevant only when the run state matches the flag; with
        // needsRunInProgress false, it shows only when there is no run to continue.
        bool isRelevant = persistency.IsThereRunToContinue() == needsRunInProgress;
        if (!displayWhenZero && winsTracker.CurrentWonGamesStreak <= 0)
            isRelevant = false;

        // The hideable object is toggled, not this component's own GameObject, so this script
        // keeps running.
        hideable.SetActive(isRelevant);

        if (!isRelevant)
            return;

        if (onlyFormatNumber)
        {
            textField.text = winsTracker.CurrentWonGamesStreak.ToString();
        }
        else
        {
            // Only the localized form subscribes to language refresh, because the bare number does
            // not depend on the language.
            Loca.OnLanguageRefresh += ShowLocalizedString;

            ShowLocalizedString();
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added, as in the hidden or number-only case, does
        // nothing.
        Loca.OnLanguageRefresh -= ShowLocalizedString;
    }

    private void ShowLocalizedString()
    {
        textField.text = $"{Loca.Get("interface/win_streak")}: {winsTracker.CurrentWonGamesStreak}";
    }
}
