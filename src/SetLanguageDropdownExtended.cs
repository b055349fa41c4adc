/*
 * Fills a TMP_Dropdown with every language known to I2 Localization and switches the current
 * language when the player picks an entry. Each entry shows the upper-cased translation of
 * languageKeyPrefix plus the language name. SetUp runs on every enable. The English-name list and
 * the displayed list share indices, and OnValueChanged relies on that to map a chosen index back
 * to a language.
 */
#define TRACE
using I2.Loc;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class SetLanguageDropdownExtended : MonoBehaviour
{

    [SerializeField]
    private string languageKeyPrefix;
    /// <summary>
    /// Display names, index-aligned with LanguagesEnglish.
    /// </summary>
    private readonly List<string> LanguagesNative = new List<string>();
    private List<string> LanguagesEnglish = new List<string>();

    private void OnEnable()
    {
        SetUp();
    }

    public void SetUp()
    {
        TMP_Dropdown drop = GetComponent<TMP_Dropdown>();

        if (drop == null)
        {
            return;
        }

        LanguagesNative.Clear();

        string currentLanguage = LocalizationManager.CurrentLanguage;

        // Loads the localization sources when none are loaded yet, before the language list is
        // read.
        if (LocalizationManager.Sources.Count == 0)
        {
            LocalizationManager.UpdateSources();
        }

        LanguagesEnglish = LocalizationManager.GetAllLanguages(true);

        foreach (string language in LanguagesEnglish)
        {
            string key = languageKeyPrefix + language;
            string value = Loca.Get(key);
            string languageInNativeLanguage = value.ToUpper();

            LanguagesNative.Add(languageInNativeLanguage);
        }

        drop.ClearOptions();
        drop.AddOptions(LanguagesNative);

        // IndexOf returns -1 when the current language is not in the list, which leaves the
        // dropdown at -1; OnValueChanged handles that case.
        setCurrentLanguage(drop, currentLanguage);

        // Removing before adding keeps repeated SetUp calls from registering the handler more than
        // once.
        drop.onValueChanged.RemoveListener(OnValueChanged);
        drop.onValueChanged.AddListener(OnValueChanged);

    }

    private void setCurrentLanguage(TMP_Dropdown dropdown, string currentLanguage)
    {
        int index = LanguagesEnglish.IndexOf(currentLanguage);
        dropdown.value = index;
    }

    private void OnValueChanged(int index)
    {
        TMP_Dropdown drop = GetComponent<TMP_Dropdown>();
        if (index < 0)
        {
            // Dropdown can have -1 as value, index our as statics are set to null throws exception
            index = 0;
            drop.value = index;
        }

        // Same index as the displayed entry, because both lists were filled in the same loop.
        string newLanguage = LanguagesEnglish[index];
        LocalizationManager.CurrentLanguage = newLanguage;

        Loca.TriggerLanguageRefresh();
    }
}
