// Stand-in for I2.Loc.LocalizationManager: the current language and the translation of terms.
// Languages and terms come from the CSV file named by the I2_LANGUAGES_FILE setting (environment variable),
// else Resources/I2Languages.csv under the running program's base directory (src/Resources/I2Languages.csv,
// copied there by the game project). A term with no translation comes back as itself. The chosen language is
// remembered in PlayerPrefs ("I2 Language"); at first use the remembered one, else the system's, else the first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public delegate void OnLocalizeCallback();

        /// <summary>Raised after the language changed (and by LocalizeAll), once every Localize component is updated.</summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        public static List<LanguageSourceData> Sources = new List<LanguageSourceData>();

        static string currentLanguage;
        static string currentLanguageCode;
        static CultureInfo currentCulture;
        static bool initialized;

        /// <summary>The PlayerPrefs key that remembers the chosen language between runs.</summary>
        const string LanguagePrefsKey = "I2 Language";

        /// <summary>The data file: the I2_LANGUAGES_FILE setting, else Resources/I2Languages.csv beside the program.</summary>
        static string DataFilePath =>
            Environment.GetEnvironmentVariable("I2_LANGUAGES_FILE")
            ?? Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");

        public static string CurrentLanguage
        {
            get { InitializeIfNeeded(); return currentLanguage; }
            set
            {
                InitializeIfNeeded();
                string language = SupportedLanguage(value);
                if (string.IsNullOrEmpty(language) || language == currentLanguage) return;
                SetLanguageAndCode(language, LanguageCode(language));
            }
        }

        public static string CurrentLanguageCode
        {
            get { InitializeIfNeeded(); return currentLanguageCode; }
            set
            {
                InitializeIfNeeded();
                if (currentLanguageCode == value) return;
                string language = LanguageFromCode(value);
                if (language != null) SetLanguageAndCode(language, value);
            }
        }

        public static CultureInfo CurrentCulture
        {
            get { InitializeIfNeeded(); return currentCulture; }
        }

        /// <summary>Reloads the sources from the data file.</summary>
        public static void UpdateSources()
        {
            Sources.Clear();
            string path = DataFilePath;
            if (File.Exists(path))
                Sources.Add(LanguageSourceData.FromFile(path));
            else
                Debug.LogWarning("I2 Localization: no language data at " + path);
        }

        /// <summary>
        /// The SkipDisabled argument is ignored here. This stub has no disabled languages and lists
        /// every language of every source, while I2 leaves out the disabled ones when the argument
        /// is true.
        /// </summary>
        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            InitializeIfNeeded();
            var languages = new List<string>();
            foreach (var source in Sources)
                foreach (var language in source.mLanguages)
                    if (!languages.Contains(language.Name)) languages.Add(language.Name);
            return languages;
        }

        /// <summary>
        /// AllowDiscartingRegion and SkipDisabled are ignored in this stub. A language counts only
        /// if its whole name matches a source's language, ignoring case, while I2 can also match a
        /// name once its region is dropped.
        /// </summary>
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            if (Initialize) InitializeIfNeeded();
            return SupportedLanguage(Language) != null;
        }

        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true,
            bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
        {
            return TryGetTranslation(Term, out var translation, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters,
                localParametersRoot, overrideLanguage, allowLocalizedParameters) ? translation : Term;
        }

        /// <summary>
        /// FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot
        /// and allowLocalizedParameters are all ignored here. The text comes back exactly as stored
        /// in the CSV, with none of the right-to-left fixing or parameter substitution that I2 can
        /// apply.
        /// </summary>
        public static bool TryGetTranslation(string Term, out string Translation, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null,
            bool allowLocalizedParameters = true)
        {
            InitializeIfNeeded();
            Translation = null;
            if (string.IsNullOrEmpty(Term)) return false;
            string language = overrideLanguage ?? currentLanguage;
            foreach (var source in Sources)
                if (source.TryGetTranslation(Term, language, out Translation)) return true;
            return false;
        }

        /// <summary>Updates every enabled Localize component, then raises OnLocalizeEvent.</summary>
        public static void LocalizeAll(bool Force = false)
        {
            InitializeIfNeeded();
            foreach (var localize in Localize.ActiveComponents())
                localize.OnLocalize(Force);
            OnLocalizeEvent?.Invoke();
        }

        static void InitializeIfNeeded()
        {
            if (initialized) return;
            initialized = true;
            if (Sources.Count == 0) UpdateSources();
            string language = SupportedLanguage(PlayerPrefs.GetString(LanguagePrefsKey, ""))
                ?? SupportedLanguage(Application.systemLanguage.ToString());
            if (language == null)
            {
                var all = GetAllLanguages();
                language = all.Count > 0 ? all[0] : "";
            }
            currentLanguage = language;
            currentLanguageCode = LanguageCode(language);
            currentCulture = CultureFor(currentLanguageCode);
        }

        static void SetLanguageAndCode(string language, string code)
        {
            currentLanguage = language;
            currentLanguageCode = code;
            currentCulture = CultureFor(code);
            PlayerPrefs.SetString(LanguagePrefsKey, language);
            LocalizeAll(true);
        }

        // The language's name as the sources spell it, or null when no source has it.
        static string SupportedLanguage(string language)
        {
            if (string.IsNullOrEmpty(language)) return null;
            foreach (var source in Sources)
            {
                int index = source.GetLanguageIndex(language);
                if (index >= 0) return source.mLanguages[index].Name;
            }
            return null;
        }

        static string LanguageCode(string language)
        {
            foreach (var source in Sources)
            {
                int index = source.GetLanguageIndex(language);
                if (index >= 0) return source.mLanguages[index].Code;
            }
            return "";
        }

        static string LanguageFromCode(string code)
        {
            foreach (var source in Sources)
                foreach (var language in source.mLanguages)
                    if (string.Equals(language.Code, code, StringComparison.OrdinalIgnoreCase)) return language.Name;
            return null;
        }

        static CultureInfo CultureFor(string code)
        {
            if (string.IsNullOrEmpty(code)) return CultureInfo.InvariantCulture;
            try { return CultureInfo.GetCultureInfo(code); }
            catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
        }
    }
}
