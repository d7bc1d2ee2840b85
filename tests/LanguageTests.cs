/*
 * Checks that SetLanguage switches the current localization language only when the source has the
 * requested one, and otherwise keeps the previous choice.
 */
using UnityEngine;
using Xunit;

[Collection("engine")]
public class LanguageTests
{
    [Fact]
    public void SetLanguageSwitchesOnlyToALanguageTheSourceHas()
    {
        var go = new GameObject("language");
        var set = go.AddComponent<I2.Loc.SetLanguage>();
        set._Language = "English";
        set.ApplyLanguage();
        Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
        set._Language = "Klingon";
        set.ApplyLanguage();
        Assert.Equal("English", I2.Loc.LocalizationManager.CurrentLanguage);
    }
}
