/*
 * Plays scripted sessions through PlayerRun and checks the log and saved values for the level
 * screen. The checks cover the guide level and its refusals, lifting and refused drops, tips and
 * their shop fallback, restart, the finish panel's pay and level advance, the one-time rating
 * prompt, replays that pay nothing, and unlocking Normal after Easy 15. AfterGuide and the shared
 * command arrays let each test start from a save past the guide. The interstitial test sits in its
 * own class because it sleeps for over a minute.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
    static readonly string[] OpenFirstLevel = { "click PlayBtn", "wait 3", "click Level1", "wait 3" };
    static readonly string[] GuidePieces = { "drag DragBlockComponent0 3 2", "drag DragBlockComponent1 3 1", "drag DragBlockComponent2 0 0", "drag DragBlockComponent3 0 2" };

    /// <summary>
    /// Strings are kept and string arrays are spliced in, in order. For example,
    /// Commands(OpenFirstLevel, "show Map") yields five commands. Any other argument type fails the
    /// cast with InvalidCastException.
    /// </summary>
    public static string[] Commands(params object[] parts) { return parts.SelectMany(p => p is string s ? new[] { s } : (string[])p).ToArray(); }

    /// <summary>A save past the guide, with these saved values.</summary>
    public static PlayerRun AfterGuide(params (string, string)[] values)
    {
        var run = new PlayerRun();
        run.Play();
        run.Edit(new[] { ("FirstGuide", "1"), ("FirstTipGuid", "1") }.Concat(values).ToArray());
        return run;
    }

    [Fact]
    public void TheGuideLevelIsPlayedToTheFinishPanelAndPays()
    {
        using var run = new PlayerRun();
        string output = run.Play(Commands(OpenFirstLevel, "show NowLevel", "show Map", "show Middle", "show DragBlockComponent3", "click GetTipsBtn", "click RestartBtn", "click BackBtn", "click settingBtn",
            "drag DragBlockComponent1 3 1", "drag DragBlockComponent0 3 2", "show Map/Cell(Clone)32", "drag DragBlockComponent1 0 3", "drag DragBlockComponent1 3 0",
            "drag DragBlockComponent1 3 1", "drag DragBlockComponent2 0 0", "drag DragBlockComponent3 0 2", "show Map/Cell(Clone)00", "wait 1.5", "show GameOverPanel", "wait 0.8", "show GameOverPanel", "prefs", "wait 1.5", "show GameOverPanel", "prefs"));
        Assert.Contains("NowLevel text=\"E-1\"", output);
        string map = PlayerRun.After(output, "show Map");
        // The guide board prints 24 cells, 8 of them hidden.
        Assert.Equal(24, Regex.Matches(map, "Cell\\(Clone\\)\\d\\d").Count);
        Assert.Equal(8, Regex.Matches(map, "hidden").Count);
        string tray = PlayerRun.After(output, "show Middle");
        // A piece counts whether or not its line carries the piece_bg sprite, and the two patterns
        // cannot match the same line.
        Assert.Equal(4, Regex.Matches(tray, "DragBlockComponent\\d scale=0.5").Count + Regex.Matches(tray, "DragBlockComponent\\d sprite=piece_bg scale=0.5").Count);
        Assert.Equal(3, Regex.Matches(tray, "DragSprite disabled").Count);
        Assert.Contains("disabled at=144,0\n", PlayerRun.After(output, "show DragBlockComponent3"));
        // During the guide, these four buttons only play the click sound and do nothing else.
        foreach (string refused in new[] { "click GetTipsBtn", "click RestartBtn", "click BackBtn", "click settingBtn" })
            Assert.Equal("sound: ButtonClick\n", PlayerRun.After(output, refused));
        // The first drag moves piece 1 before piece 0, out of the guide's order, and it plays no
        // sound.
        Assert.DoesNotContain("sound:", PlayerRun.After(output, "drag DragBlockComponent1 3 1"));
        Assert.Contains("Cell(Clone)32 sprite=UIAtlas_0 locked", output);
        // Dragging piece 1 to cells 0 3 and 3 0 plays PickBack, so those drops are refused.
        Assert.Contains("sound: PickBack", PlayerRun.After(output, "drag DragBlockComponent1 0 3"));
        Assert.Contains("sound: PickBack", PlayerRun.After(output, "drag DragBlockComponent1 3 0"));
        Assert.Contains("achievement: ACHIEVEMENT_ID_COMPLETE_NORMAL_GAME", output);
        Assert.Contains("animation: MapShake", output);
        // The panel appears only after the finish. Once 1.5 s have passed it is not yet active.
        // After another 0.8 s it is active but has no progress or reward text. Both of those
        // appear after a further 1.5 s.
        Assert.Contains("error: no active object at GameOverPanel", PlayerRun.After(output, "show GameOverPanel"));
        string panel = PlayerRun.After(output.Substring(output.IndexOf("> wait 0.8")), "show GameOverPanel");
        Assert.DoesNotContain("reachProgress", panel);
        Assert.DoesNotContain("ShowText", panel);
        // This search starts after "> wait 0.8", so it finds the last wait 1.5 and keeps only the
        // log that follows it.
        panel = output.Substring(output.IndexOf("> wait 1.5", output.IndexOf("> wait 0.8")));
        Assert.Contains("reachProgress text=\"0.5%\"", panel);
        Assert.Contains("ShowText text=\"10\"", panel);
        Assert.Contains("FaceBook sprite=FaceBook\n      tips sprite=tips\n", panel);
        Assert.Equal(3, Regex.Matches(output, "animation: Sha\n").Count);
        // The first prefs, taken before the panel is complete, still shows Coin=0, while the last
        // one shows the 10 coins paid and the first star.
        Assert.Contains("Coin=0\n", PlayerRun.After(output, "prefs"));
        string paid = output.Substring(output.LastIndexOf("> prefs"));
        Assert.Contains("Coin=10\n", paid);
        Assert.Contains("Star=1\n", paid);
        Assert.Contains("FirstGuide=1\n", paid);
    }

    [Fact]
    public void APlacedPieceIsLiftedByPressingItAndADropOnFilledCellsIsRefused()
    {
        using var run = AfterGuide(("EasyLevel", "4"));
        string output = run.Play("click PlayBtn", "wait 3", "click Level5", "wait 3", "drag DragBlockComponent0 0 1", "drag DragBlockComponent1 0 2",
            "drag DragBlockComponent0 1 0", "show Map/Cell(Clone)01", "show Map/Cell(Clone)10");
        Assert.Contains("sound: PickBack", PlayerRun.After(output, "drag DragBlockComponent1 0 2"));
        Assert.Contains("Cell(Clone)10 sprite=UIAtlas_0 locked", output);
        Assert.DoesNotContain("locked", PlayerRun.After(output, "show Map/Cell(Clone)01"));
    }

    [Fact]
    public void TipsShowTheNextPiecesThenHideAndWithNoneLeftTheShopOpens()
    {
        // Starting with 5 tips, each GetTipsBtn press is expected to spend one. After that use,
        // the button hides until RestartBtn.
        using var run = AfterGuide(("EasyLevel", "1"), ("SelectMap", "1"), ("FirstTipGuid", "0"), ("Tips", "5"));
        string output = run.Play("click PlayBtn", "wait 3", "click Level2", "wait 3", "show Middle", "drag DragBlockComponent1 1 0", "click GetTipsBtn", "wait 1", "show MapTips",
            "show Middle", "drag DragBlockComponent1 1 0", "click GetTipsBtn", "click GetTipsBtn", "show GetTipsBtn", "show tipsCount", "click RestartBtn", "show GetTipsBtn",
            "click GetTipsBtn", "wait 0.2", "drag DragBlockComponent1 1 0", "drag DragBlockComponent2 1 3", "drag DragBlockComponent3 2 1", "click GetTipsBtn", "show bottom", "prefs",
            "click RestartBtn", "click GetTipsBtn", "show GetTipsBtn", "click GetTipsBtn", "show Shop");
        Assert.Equal(4, Regex.Matches(PlayerRun.After(output, "show Middle"), "DragSprite disabled").Count);
        Assert.DoesNotContain("sound:", PlayerRun.After(output, "drag DragBlockComponent1 1 0"));
        string tips = PlayerRun.After(output, "show MapTips");
        Assert.Equal(4, Regex.Matches(tips, "sprite=UIAtlas_0 alpha=0\\.\\d+").Count);
        Assert.DoesNotContain("DragSprite disabled", output.Substring(output.IndexOf("> wait 1")));
        // This substring starts at the first GetTipsBtn click after MapTips, so the "show
        // GetTipsBtn" it checks comes after two more clicks.
        string afterSecond = output.Substring(output.IndexOf("> click GetTipsBtn", output.IndexOf("> show MapTips")));
        Assert.Contains("error: no active object at GetTipsBtn", PlayerRun.After(afterSecond, "show GetTipsBtn"));
        string restarted = output.Substring(output.IndexOf("> click RestartBtn"));
        Assert.Contains("GetTipsBtn sprite=GetTipsBtn", PlayerRun.After(restarted, "show GetTipsBtn"));
        // With every remaining piece placed, pressing tips gives no error and removes the button
        // from the bottom bar.
        string noneLeft = output.Substring(output.IndexOf("> drag DragBlockComponent3 2 1"));
        Assert.DoesNotContain("error:", PlayerRun.After(noneLeft, "click GetTipsBtn"));
        Assert.DoesNotContain("GetTipsBtn", PlayerRun.After(noneLeft, "show bottom"));
        Assert.Contains("Tips=1\n", PlayerRun.After(noneLeft, "prefs"));
        // The final saved value is 0, and the closing clicks after the last restart then open the
        // Shop instead of showing tips.
        Assert.Contains("Tips=0", run.Prefs);
        restarted = output.Substring(output.LastIndexOf("> click RestartBtn"));
        Assert.Contains("Bg sprite=Bg", PlayerRun.After(restarted, "show Shop"));
        Assert.Contains("tipsCount text=\"GET\"", PlayerRun.After(restarted, "show GetTipsBtn"));
    }

    [Fact]
    public void RestartPutsEveryPieceBackAndEmptiesTheBoard()
    {
        using var run = AfterGuide(("EasyLevel", "4"));
        string output = run.Play("click PlayBtn", "wait 3", "click Level5", "wait 3", "drag DragBlockComponent0 0 1", "drag DragBlockComponent1 1 0", "click RestartBtn", "wait 0.5", "show Middle", "show Map", "show DragBlockComponent6", "click BackBtn", "wait 4");
        // After restart, all seven pieces are back in the tray at half scale and no board cell is
        // locked.
        Assert.Equal(7, Regex.Matches(PlayerRun.After(output, "show Middle"), "DragBlockComponent\\d sprite=piece_bg scale=0.5\n").Count);
        Assert.DoesNotContain("locked", PlayerRun.After(output, "show Map"));
        Assert.Contains("DragBlockComponent6 sprite=piece_bg scale=0.5 at=144,-38\n", PlayerRun.After(output, "show DragBlockComponent6"));
        // The two log pieces are joined because the Loading and LevelSelect scene lines may fall
        // on either side of the wait.
        Assert.Contains("scene: Loading\nscene: LevelSelect", PlayerRun.After(output, "click BackBtn") + PlayerRun.After(output, "wait 4"));
    }

    /// <summary>
    /// These are the same cells as map 4 in DailyTaskTests.Solutions, one drag per piece, which
    /// completes this level.
    /// </summary>
    public static readonly string[] FifthEasyPieces = { "drag DragBlockComponent0 0 1", "drag DragBlockComponent1 1 0", "drag DragBlockComponent2 1 2", "drag DragBlockComponent3 2 1",
        "drag DragBlockComponent4 3 1", "drag DragBlockComponent5 3 3", "drag DragBlockComponent6 4 2" };

    [Fact]
    public void TheFinishPanelAdvancesTheLevelAndTheRatingPromptOpensTheStoreOnce()
    {
        using var run = AfterGuide(("EasyLevel", "4"));
        // GooglePlayBtn opens the store, and CancelBtn closes the rating prompt.
        string output = run.Play(Commands("click PlayBtn", "wait 3", "click Level5", "wait 3", FifthEasyPieces, "wait 6", "click GooglePlayBtn", "click CancelBtn", "wait 0.5", "show Five-star praise(Clone)", "click nextImage", "wait 4", "show NowLevel"));
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.blockpuzzle", PlayerRun.After(output, "click GooglePlayBtn"));
        Assert.Contains("error: no active object at Five-star praise(Clone)", PlayerRun.After(output, "show Five-star praise(Clone)"));
        Assert.Contains("NowLevel text=\"E-6\"", output);
        Assert.Contains("EasyLevel=5", run.Prefs);
        Assert.Contains("FirstGiveParise=1", run.Prefs);

        // In the new session the prompt is not shown again, since FirstGiveParise is saved as 1.
        output = run.Play("click PlayBtn", "wait 3", "click Level5", "wait 3", "drag DragBlockComponent0 0 1", "show Coins");
        Assert.DoesNotContain("Five-star", output);
    }

    [Fact]
    public void AReplayPaysNothingAndHomeReturnsToTheMenu()
    {
        // EasyLevel 5 means level 5 is already cleared, so finishing it again pays 0 and leaves
        // Coin at 7 and EasyLevel at 5.
        using var run = AfterGuide(("EasyLevel", "5"), ("Coin", "7"));
        string output = run.Play(Commands("click PlayBtn", "wait 3", "click Level5", "wait 3", FifthEasyPieces, "wait 6", "show ShowText", "click CoverImage", "wait 4"));
        Assert.Contains("ShowText text=\"0\"", output);
        Assert.Contains("scene: Cover", PlayerRun.After(output, "wait 4"));
        Assert.Contains("Coin=7", run.Prefs);
        Assert.Contains("EasyLevel=5", run.Prefs);
    }

    [Fact]
    public void ClearingEasyLevel15OpensNormalWithItsNotice()
    {
        using var run = AfterGuide(("EasyLevel", "14"), ("SelectMap", "14"));
        // These five cells are map 2's solution in DailyTaskTests.Solutions. Clearing level 15 and
        // pressing restarImage leads to LevelSelect, which shows the Normal unlock notice and
        // saves LevelType=Normal.
        string output = run.Play("click PlayBtn", "wait 3", "click Level15", "wait 3", "drag DragBlockComponent0 0 1", "drag DragBlockComponent1 1 0", "drag DragBlockComponent2 2 1",
            "drag DragBlockComponent3 3 0", "drag DragBlockComponent4 4 1", "wait 6", "click restarImage", "wait 5", "show congrationTips");
        Assert.Contains("scene: LevelSelect", output);
        Assert.Contains("label text=\"Unlock Normal difficulty\"", PlayerRun.After(output, "show congrationTips"));
        Assert.Contains("UnlockNormalLevel=1", run.Prefs);
        Assert.Contains("LevelType=Normal", run.Prefs);
    }
}

/// <summary>Its own class, so that its minute of waiting runs beside the other tests.</summary>
public class InterstitialTests
{
    [Fact]
    public void AfterAMinuteAnInterstitialShowsInsteadOfTheRatingPrompt()
    {
        using var run = GameTests.AfterGuide(("EasyLevel", "4"));
        string output;
        using (var game = run.Start())
        {
            // The first six pieces are placed, and the last one is held back until after a real
            // sleep.
            game.Play(GameTests.Commands("wait 31", "click PlayBtn", "wait 4", "click Level5", "wait 3", GameTests.FifthEasyPieces.Take(6).ToArray()));
            // A real 61-second sleep, not a scripted wait, passes before the final piece. The
            // finish then shows an AppLovin interstitial instead of the rating prompt that opens
            // in the tests above.
            System.Threading.Thread.Sleep(61000);
            output = game.Play(GameTests.FifthEasyPieces[6], "wait 6", "show Five-star praise(Clone)");
        }
        Assert.Contains("ad: AppLovin interstitial", output);
        Assert.Contains("error: no active object at Five-star praise(Clone)", output);
    }
}
