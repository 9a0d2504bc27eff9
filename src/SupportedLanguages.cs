/// <summary>
/// Lists the language keys and checks them. A value counts as a language when it is neither null,
/// empty nor the Unknown key. It is supported only if it also matches an entry in languages
/// exactly, with case mattering, so "English" is rejected while "english" passes.
/// </summary>
public static class SupportedLanguages
{
    public const string Unknown = "NO_LANGUAGE";
    public const string English = "english";

    public static readonly string[] languages = new string[]
    {
        Unknown,
        English
    };

    public static bool IsLanguage(string pLanguage)
    {
        return !string.IsNullOrEmpty(pLanguage) && !pLanguage.Equals(Unknown);
    }

    public static bool IsSupported(string pLanguage)
    {
        return IsLanguage(pLanguage) && System.Array.Exists(languages, (lang) => lang.Equals(pLanguage));
    }
}
