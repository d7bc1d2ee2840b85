using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ProfileTests
{
    static void Launch(string dir)
    {
        Application.persistentDataPath = dir;
        PlayerPrefs.Reload();
        ProfileManager.userProfile = null;
        ProfileManager.Initialize();
    }

    [Fact]
    public void FirstLaunchSavesDefaultsAndASecondLaunchLoadsThem()
    {
        string dir = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid());
        Launch(dir);
        string saved = File.ReadAllText(Path.Combine(dir, "prefs.txt"));
        Assert.Contains("Tips=5", saved);
        Assert.Contains("UnlockEasyLevel=1", saved);
        Assert.Contains("SelectSpriteStyle=Classic", saved);
        Assert.Contains("FirstGuide=0", saved);
        Assert.Contains("isFirstTime=0", saved);

        File.WriteAllText(Path.Combine(dir, "prefs.txt"), saved.Replace("Coin=0", "Coin=500"));
        Launch(dir);
        Assert.Equal(500, ProfileManager.userProfile.Coins);
        Assert.Equal(5, ProfileManager.userProfile.Tips);
        Assert.Equal(LevelType.Easy, ProfileManager.userProfile.SelectLevelType);
        Directory.Delete(dir, true);
    }
}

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
