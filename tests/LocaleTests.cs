/*
 * Loading an unknown language leaves the English phrase table active, format placeholders
 * included, and a missing key comes back upper-cased between slashes.
 */
using Xunit;

public class LocaleTests
{
    [Fact]
    public void AnUnknownLanguageFallsBackToTheEnglishPhrases()
    {
        Globalizer.LoadLanguage("klingon");

        Assert.Equal("english", Globalizer.CurrentLanguage);
        Assert.Equal("OK", Globalizer.GetLocalizedPhrase("ok"));
        Assert.Equal("Tutorial", Globalizer.GetLocalizedPhrase("select.dojan.tutorial"));
        Assert.Contains("(Phone8)", string.Format(Globalizer.GetLocalizedPhrase("settings.lowquality"), "Phone8"));
        Assert.Equal("/NO.SUCH.KEY/", Globalizer.GetLocalizedPhrase("no.such.key"));
    }
}
