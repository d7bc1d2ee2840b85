/*
 * End-to-end tests that run the game through PlayerRun, a scripted session fed commands such as
 * click, wait, show, key, swipe and prefs, and then assert on its text log. PlayerRun.After cuts
 * out the text that follows a command. run.Edit changes saved preferences between Play calls, so a
 * later launch starts from that save. Together the tests cover the cover menu's first launch, the
 * loading transition, level select paging and unlocks, and the settings toggles.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LaunchSavesDefaultsStartsTheServicesAndALaterLaunchLoadsTheSave()
    {
        using var run = new PlayerRun();
        // Showing the same objects before and after one second lets the test see that they are
        // animating.
        string output = run.Play("show DailyQuest", "show titleLogo", "wait 1", "show DailyQuest", "show titleLogo", "prefs");
        Assert.Contains("analytics: session start", output);
        Assert.Contains("analytics: com.example.blockpuzzle/Mobile/720 x 1280 @ 60Hz", output);
        Assert.Contains("play games: silent sign-in succeeded", output);
        Assert.Contains("ad: banner requested", output);
        Assert.Contains("language: English", output);
        // The entry animation must be logged before the looping one.
        Assert.True(output.IndexOf("animation: ButtonAppeared") < output.IndexOf("animation: ButtonLoop"));
        Assert.NotEqual(PlayerRun.After(output, "show DailyQuest"), PlayerRun.After(output.Substring(output.IndexOf("> wait 1")), "show DailyQuest"));
        Assert.NotEqual(PlayerRun.After(output, "show titleLogo"), PlayerRun.After(output.Substring(output.IndexOf("> wait 1")), "show titleLogo"));
        string prefs = PlayerRun.After(output, "prefs");
        // The first launch writes the defaults: 5 tips, the easy tier unlocked, the Classic style,
        // and the guide not yet seen.
        Assert.Contains("Tips=5", prefs);
        Assert.Contains("UnlockEasyLevel=1", prefs);
        Assert.Contains("SelectSpriteStyle=Classic", prefs);
        Assert.Contains("FirstGuide=0", prefs);

        run.Edit(("Coin", "500"));
        // This second Play starts from the saved file, so the edited 500 coins show on level
        // select.
        output = run.Play("click PlayBtn", "wait 3", "show Coins", "click CloseBtn", "wait 3", "show");
        Assert.Contains("Coins text=\"500\"", PlayerRun.After(output, "show Coins"));
        // Silent sign-in runs once per launch and not again when the player returns to the cover.
        Assert.Single(Regex.Matches(output, "play games: silent sign-in"));
        Assert.Single(Regex.Matches(PlayerRun.After(output, "show"), "(?m)^HSAD$"));
    }

    [Fact]
    public void PlayGoesThroughLoadingToLevelSelectAndCloseReturnsToTheMenu()
    {
        using var run = new PlayerRun();
        string output = run.Play("click PlayBtn", "wait 0.3", "show LoaingImage", "wait 3", "click CloseBtn", "wait 3");
        // At 0.3 seconds the loading bar is still only partly filled.
        Assert.Matches("LoaingImage sprite=LoaingImage fill=0\\.\\d+", PlayerRun.After(output, "show LoaingImage"));
        Assert.Contains("scene: Loading\n> wait 0.3", output);
        Assert.Contains("scene: LevelSelect", PlayerRun.After(output, "wait 3"));
        // Joins the output after CloseBtn with the last wait's output, so both scene lines are
        // found whichever side logs them.
        string back = PlayerRun.After(output, "click CloseBtn") + output.Substring(output.LastIndexOf("> wait 3"));
        Assert.Contains("scene: Loading", back);
        Assert.Contains("scene: Cover", back);
    }

    [Fact]
    public void LevelSelectShowsTiersPagesAndLevelsFromTheSave()
    {
        using var run = new PlayerRun();
        string output = run.Play("click PlayBtn", "wait 3", "show FourTypeSelect", "show Level1", "show Level2", "click Level2",
            "click rightBtn", "wait 0.5", "show Easy/Dots/dot2", "show Level1", "swipe ScrollView -300", "wait 0.5", "show Level1", "swipe ScrollView 300", "wait 0.5", "show Level1");
        string tiers = PlayerRun.After(output, "show FourTypeSelect");
        Assert.Contains("NormalBtn sprite=tier_locked interactable=false", tiers);
        Assert.Contains("HardBtn sprite=tier_locked interactable=false", tiers);
        Assert.Contains("ChallengeBtn sprite=tier_locked interactable=false", tiers);
        // Level1 sits at (-200,300). With Level5 at (0,150) and Level6 at (200,150), the cells
        // form three columns 200 apart and rows 150 apart.
        Assert.Contains("Level1 sprite=level_current at=-200,300\n  txt text=\"1\"\n", PlayerRun.After(output, "show Level1"));
        Assert.Contains("lockedImage", PlayerRun.After(output, "show Level2"));
        Assert.Contains("sound: ClickNot", PlayerRun.After(output, "click Level2"));
        Assert.Contains("dotBig", PlayerRun.After(output, "show Easy/Dots/dot2"));
        string[] firsts = Regex.Matches(output, "Level1 [^\\n]*\\n\\s+txt text=\"(\\d+)\"").Select(m => m.Groups[1].Value).ToArray();
        // First level on each page: 1 on opening, 16 after the right button, 31 after a -300 swipe
        // and 16 again after +300, so a page holds 15 levels.
        Assert.Equal(new[] { "1", "16", "31", "16" }, firsts);

        run.Edit(("EasyLevel", "20"));
        output = run.Play("click PlayBtn", "wait 3", "show Level5", "show Level6", "show FourTypeSelect", "click NormalBtn", "wait 0.2", "show Normal/Dots/dot1", "click EasyBtn", "click Level1", "wait 3");
        // With 20 easy levels saved the list opens on the second page: Level5 is 16+4=20, cleared
        // with a star, and Level6 (21) is current.
        Assert.Contains("Level5 sprite=level_cleared at=0,150\n  txt text=\"20\"\n  star", PlayerRun.After(output, "show Level5"));
        Assert.Contains("Level6 sprite=level_current at=200,150\n  txt text=\"21\"", PlayerRun.After(output, "show Level6"));
        Assert.Contains("NormalBtn sprite=tier_unlocked\n", PlayerRun.After(output, "show FourTypeSelect"));
        Assert.Contains("dotBig", PlayerRun.After(output, "show Normal/Dots/dot1"));
        // Searching only after the level click ties the Main scene to that click.
        Assert.Contains("scene: Main", output.Substring(output.IndexOf("> click Level1")));

        run.Edit(("LevelType", "Normal"));
        output = run.Play("click PlayBtn", "wait 3", "show FourTypeSelect");
        // The saved LevelType marks its tier button as selected.
        Assert.Contains("NormalBtn sprite=tier_selected\n", PlayerRun.After(output, "show FourTypeSelect"));
    }

    [Fact]
    public void SettingsSwitchSoundAndMusicAndCloseByButtonOrBackKey()
    {
        using var run = new PlayerRun();
        string output = run.Play("click SettingsBtn", "wait 0.5", "click soundbtn", "show soundbtn", "click bgmbtn", "show bgmbtn",
            "click soundbtn", "show soundbtn", "click bgmbtn", "show bgmbtn", "key escape", "wait 0.5", "show Settings");
        string off = output.Substring(output.IndexOf("> click soundbtn"));
        Assert.Contains("soundbtn sprite=music_off", PlayerRun.After(off, "show soundbtn"));
        // With sound switched off, button clicks play nothing.
        Assert.DoesNotContain("sound:", PlayerRun.After(off, "click bgmbtn"));
        Assert.Contains("bgmbtn sprite=music_off", PlayerRun.After(off, "show bgmbtn"));
        // Starting the search at 5 skips the match at position 0 of off and finds the second
        // soundbtn click.
        string on = off.Substring(off.IndexOf("> click soundbtn", 5));
        Assert.Contains("soundbtn sprite=music_on", PlayerRun.After(on, "show soundbtn"));
        Assert.Contains("sound: ButtonClick", PlayerRun.After(on, "click bgmbtn"));
        Assert.Contains("bgmbtn sprite=music_on", PlayerRun.After(on, "show bgmbtn"));
        // The back key closes the settings panel.
        Assert.Contains("error: no active object at Settings", PlayerRun.After(output, "show Settings"));
        Assert.Contains("sound: BackgroundMusic", output.Substring(0, output.IndexOf("> click SettingsBtn")));

        output = run.Play("click PlayBtn", "wait 3", "click SettingBtn", "wait 0.5", "click closeBtn", "wait 0.5", "show Settings", "click CloseBtn", "wait 3",
            "click PlayBtn", "wait 3", "click CloseBtn", "wait 3");
        Assert.Contains("error: no active object at Settings", PlayerRun.After(output, "show Settings"));
        // Three Cover scenes are the launch plus two returns from level select. Background music
        // is logged once, so returning to the cover does not restart it.
        Assert.Equal(3, Regex.Matches(output, "scene: Cover").Count);
        Assert.Single(Regex.Matches(output, "sound: BackgroundMusic"));
    }
}
