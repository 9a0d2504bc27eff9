/*
 * Picks the UI language, saves the choice in PlayerPrefs and loads it into Globalizer. The choice
 * is made in order from a recognised override, then the saved language if it is supported, then
 * the device language, then English.
 */
using UnityEngine;

public class LanguageSettings
{
    public const string CURRENT_LANGUAGE_KEY = "currentLanguage";

    public const string DEFAULT_LANGUAGE = "english";

    public bool isLoaded;

    private string language = string.Empty;

    public LanguageSettings(string pLanguageOverride)
    {
        LoadLanguage(pLanguageOverride);
    }

    public void LoadLanguage(string pLanguageOverride)
    {
        string chosenLanguage = pLanguageOverride;

        // The override is checked with IsLanguage, while the saved and system values must pass
        // IsSupported.
        if (!SupportedLanguages.IsLanguage(chosenLanguage)) {
            chosenLanguage = PlayerPrefs.GetString(CURRENT_LANGUAGE_KEY);

            if (string.IsNullOrEmpty(chosenLanguage) || !SupportedLanguages.IsSupported(chosenLanguage)) {
                // The system language enum is lower-cased, so a device set to French gives
                // "french".
                chosenLanguage = Application.systemLanguage.ToString().ToLower();
                Debug.Log(string.Format("System language: \"{0}\"", chosenLanguage));

                if (chosenLanguage.Equals("NO_LANGUAGE") || !SupportedLanguages.IsSupported(chosenLanguage)) {
                    chosenLanguage = DEFAULT_LANGUAGE;
                    Debug.Log(string.Format("Default language: \"{0}\"", chosenLanguage));
                }
            }
        }

        // Saving here means the next run picks up this choice through the PlayerPrefs step, unless
        // an override is given.
        SetLanguage(chosenLanguage);

        // The default is set before loading so Globalizer has a fallback language.
        Globalizer.SetDefaultLanguage(DEFAULT_LANGUAGE);
        Globalizer.LoadLanguage(this.language);
        isLoaded = true;
    }

    public string CurrentLanguage
    {
        get
        {
            return language;
        }
    }

    public void SetLanguage(string pLanguage)
    {
        language = pLanguage;
        PlayerPrefs.SetString(CURRENT_LANGUAGE_KEY, language);
    }
}
