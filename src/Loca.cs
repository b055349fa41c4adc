/*
 * The game's text lookup: the translation of a term in the current language (through I2
 * Localization), the term itself where it has none, and an event for texts to refresh when the
 * language changes.
 */
using System;
using I2.Loc;

public static class Loca {
    public static event Action OnLanguageRefresh;

    public static string Get(string key) {
        return exists(key) ? LocalizationManager.GetTranslation(key) : key;
    }

    public static bool exists(string key) {
        return !string.IsNullOrEmpty(key) && LocalizationManager.TryGetTranslation(key, out var translation) &&
               !string.IsNullOrEmpty(translation);
    }

    public static void TriggerLanguageRefresh() {
        OnLanguageRefresh?.Invoke();
    }
}
