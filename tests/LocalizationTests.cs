/*
 * Checks lookups in the localization table, including the marker for a missing key and the English
 * fallback for French, and a label that fills itself and refills on a language change. The tests
 * set static state such as Application.systemLanguage, so they run one at a time and set English
 * back.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalizationTests {
    [Fact]
    public void AwakenedControllerFormatsTheEnglishTable() {
        var controller = TestScene.LoadAlone<LocalizationController>();

        Assert.Equal("Level 2", controller.GetLocalizedTextValue("level", 2));
        Assert.Equal("#missing#", controller.GetLocalizedTextValue("missing"));
    }

    [Fact]
    public void AnUnknownLanguageFallsBackToEnglish() {
        Application.systemLanguage = SystemLanguage.French;
        var controller = TestScene.LoadAlone<LocalizationController>();
        Application.systemLanguage = SystemLanguage.English;

        Assert.Equal("Level 3", controller.GetLocalizedTextValue("level", 3));
    }

    [Fact]
    public void LocalizedTextFillsItselfOnStartAndAgainWhenTheLanguageChanges() {
        Scene scene = TestScene.Load();
        LocalizedText localized = Scene.Add<LocalizedText>(new GameObject("Label"), "_key", "level", "_isUpperCase", true);
        Text text = localized.uiText;
        Assert.Equal("", text.text);
        Host.Frame();
        // The label fills on the first frame, in upper case and with its {0} slot still unfilled.
        Assert.Equal("LEVEL {0}", text.text);

        localized.UpdateValues(4);
        // Overwriting the text shows that the language change itself writes LEVEL 4 back.
        text.text = "stale";
        Singleton<LocalizationController>.Instance.ChangeLanguage(SystemLanguage.French);
        Assert.Equal("LEVEL 4", text.text);

        Object.Destroy(localized.gameObject);
        Singleton<LocalizationController>.Instance.ChangeLanguage(SystemLanguage.English);
    }
}
