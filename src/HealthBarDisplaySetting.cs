/*
 * Fills a TMP dropdown with the localized, upper-cased names of the SurvivorHealthBarMode values
 * and persists the chosen index in the encrypted save under "healthBarDisplay". The selection is
 * mirrored into the static currentMode, which defaults to index 1 until the component loads.
 * OnModeUpdated fires only on user changes. The list is rebuilt on every Loca.OnLanguageRefresh,
 * so labels follow the active language.
 */
using System;
using System.Linq;
using static ZENRIVAN.SaveX.SaveFactory;
using TMPro;
using UnityEngine;

public class HealthBarDisplaySetting : MonoBehaviour
{
    private readonly string saveKey = "healthBarDisplay";
    private SetLanguageDropdownExtended languageBar;
    [SerializeField] private TMP_Dropdown dropdown;

    public static SurvivorHealthBarMode currentMode = (SurvivorHealthBarMode)defaultValue;

    public static event Action<SurvivorHealthBarMode> OnModeUpdated;
    private static int defaultValue => 1;

    private void Awake()
    {
        languageBar = FindObjectOfType<SetLanguageDropdownExtended>();
        Loca.OnLanguageRefresh += setupToogle;
        setupToogle();
    }

    private void OnDestroy()
    {
        Loca.OnLanguageRefresh -= setupToogle;
    }

    private void setupToogle()
    {
        // Listeners are removed before dropdown.value is set, so a rebuild neither writes the save
        // nor raises OnModeUpdated.
        dropdown.ClearOptions();
        dropdown.onValueChanged.RemoveAllListeners();

        // Enum.GetNames orders names by value, so a dropdown index matches the enum value only
        // while the values run 0, 1, 2 and so on.
        var options = Enum.GetNames(typeof(SurvivorHealthBarMode)).ToList();

        options = options.Select(t => Loca.Get("interface/" + t).ToUpper()).ToList();

        dropdown.AddOptions(options);

        var index = checkSavedValueIndex();

        currentMode = (SurvivorHealthBarMode)index;

        dropdown.value = index;
        dropdown.onValueChanged.AddListener(updateState);

        var test = dropdown.options;
    }

    private void updateState(int value)
    {
        CryptedSaveFile.SetInt(saveKey, value);
        currentMode = (SurvivorHealthBarMode)value;
        OnModeUpdated?.Invoke(currentMode);
    }

    private int checkSavedValueIndex()
    {
        return CryptedSaveFile.GetInt(saveKey, defaultValue);
    }
}
