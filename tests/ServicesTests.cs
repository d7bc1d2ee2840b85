/*
 * Covers the outside services as they appear in the session log. This includes rewarded videos
 * rotating across ad networks with a cooldown, the shop and theme video rewards, and banners and
 * the in-house interstitial. It also covers Play Games sign-in, the back-key promotion and exit
 * dialogs, and clearing the last challenge level. Each test finds or counts log lines such as ad:,
 * achievement: and toast: between commands.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Logged each time a rewarded video pays out, so its count shows how many videos were granted.
    /// </summary>
    const string Reward = "achievement: ACHIEVEMENT_ID_WATCH_REWARD_AD";

    [Fact]
    public void RewardedVideosComeFromEachNetworkInTurnThenAskForPatience()
    {
        using var run = new PlayerRun();
        string output = run.Play("click PlayBtn", "wait 3", "click WatchAdBtn", "wait 0.5", "show AdRewardImage", "wait 5", "show Coins",
            "call Canvas LevelSelect.ShowRewardAd", "call Canvas LevelSelect.ShowRewardAd", "call Canvas LevelSelect.ShowRewardAd", "wait 31", "call Canvas LevelSelect.ShowRewardAd");
        Assert.Contains("ad: banner hidden", output);
        Assert.Contains("ad: Unity Ads rewarded video", PlayerRun.After(output, "click WatchAdBtn"));
        // A video pays 90 to 110 coins inclusive, and the balance afterwards lies in the same
        // range.
        Assert.Matches("RewardCoin text=\"(9\\d|10\\d|110)\"", PlayerRun.After(output, "show AdRewardImage"));
        int coins = int.Parse(Regex.Match(PlayerRun.After(output, "show Coins"), "Coins text=\"(\\d+)\"").Groups[1].Value);
        Assert.InRange(coins, 90, 110);
        // Splitting at each call line leaves turns[0] as everything earlier and turns[1] to
        // turns[4] as the output of the four calls.
        string[] turns = Regex.Split(output.Substring(output.IndexOf("> call")), "> call Canvas LevelSelect.ShowRewardAd\n");
        Assert.Contains("ad: AppLovin rewarded video", turns[1]);
        Assert.Contains("ev:REWARDAPPROVEDINFO|1|coins", turns[1]);
        Assert.Contains(Reward, turns[1]);
        Assert.Contains("ad: Vungle rewarded video", turns[2]);
        // Within the cooldown a request beyond the rotation gets a toast and no ad. After the
        // 31-second wait the rotation starts again at the first network.
        Assert.Contains("toast: Request too many times, please try again later", turns[3]);
        Assert.DoesNotContain("ad:", turns[3]);
        Assert.Contains("ad: Unity Ads rewarded video", turns[4]);
        // Four payouts: the button's video plus calls one, two and four, while the refused third
        // adds none.
        Assert.Equal(4, Regex.Matches(output, Reward).Count);
    }

    [Fact]
    public void TheShopsVideoPaysATipAndTheThemesPaysCoins()
    {
        using var run = new PlayerRun();
        string output = run.Play("click ShopBtn", "wait 0.5", "click watchAd", "wait 0.4", "show WatchAdTipInfo", "click Shop/Bg/closeBtn", "wait 0.5",
            "click ThemeBtn", "wait 0.5", "click themeItem6", "wait 0.5", "click failedByGoods/watchAd", "wait 0.5", "show TipsInfo", "prefs",
            "call ADTest ADTest.HideGoogleBanner", "call ADTest ADTest.ShowGoogleBanner", "call ADTest ADTest.ShowInterstitialad", "wait 0.5", "show SelfAd(Clone)", "click SelfAd(Clone)/DialogBg/closeBtn", "wait 0.1", "show SelfAd(Clone)",
            "call ADTest ADTest.ShowInterstitialad", "wait 0.5", "show SelfAd(Clone)", "click SelfAd(Clone)/DialogBg/closeBtn", "wait 0.1", "show SelfAd(Clone)", "call ADTest ADTest.ShowVungleRewardAd");
        Assert.Equal("WatchAdTipInfo sprite=WatchAdTipInfo at=0,0\n", PlayerRun.After(output, "show WatchAdTipInfo"));
        Assert.Matches("ShowText text=\"(9\\d|10\\d|110)\"", PlayerRun.After(output, "show TipsInfo"));
        // The shop's video adds one tip to the default 5.
        Assert.Contains("Tips=6", PlayerRun.After(output, "prefs"));
        // The theme panel's video pays coins in the same 90 to 110 range.
        Assert.Matches("Coin=(9\\d|10\\d|110)\n", PlayerRun.After(output, "prefs"));
        Assert.Contains("ad: banner hidden", PlayerRun.After(output, "call ADTest ADTest.HideGoogleBanner"));
        Assert.Contains("ad: banner requested", PlayerRun.After(output, "call ADTest ADTest.ShowGoogleBanner"));
        // Pieces 1 and 3 follow shows taken while the interstitial is open, and pieces 2 and 4
        // follow shows taken after its close button.
        string[] selfAds = output.Split("> show SelfAd(Clone)\n");
        Assert.Contains("DialogBg", selfAds[1]);
        Assert.Contains("closeBtn sprite=closeBtn", selfAds[3]);
        foreach (string closed in new[] { selfAds[2], selfAds[4] }) Assert.StartsWith("error: no active object at SelfAd(Clone)", closed);
        Assert.Contains("ad: Vungle rewarded video", PlayerRun.After(output, "call ADTest ADTest.ShowVungleRewardAd"));
    }

    [Fact]
    public void SignedOutPlayersGetAToastAndReportNoAchievements()
    {
        using var run = new PlayerRun();
        string output = run.Play("click StyleBtn", "call HSGooglePlayServices HSGooglePlayServices.SignIn", "click StyleBtn", "click ShopBtn", "wait 0.5", "click watchAd",
            "call ADTest ADTest.ShowLoadBord");
        Assert.Contains("play games: silent sign-in succeeded", output);
        Assert.Contains("play games: achievements screen", PlayerRun.After(output, "click StyleBtn"));
        // After the SignIn call made while signed in, the session behaves as signed out: a toast,
        // no achievements and no leaderboards.
        string signedOut = output.Substring(output.IndexOf("> call HSGooglePlayServices"));
        Assert.Contains("toast: Sign_in failed, Please Check You Internet!", PlayerRun.After(signedOut, "click StyleBtn"));
        Assert.DoesNotContain("achievement:", PlayerRun.After(signedOut, "click watchAd"));
        Assert.DoesNotContain("leaderboards", PlayerRun.After(signedOut, "call ADTest ADTest.ShowLoadBord"));

        output = run.Play("call HSGooglePlayServices HSGooglePlayServices.SignIn", "call ADTest ADTest.ShowLoadBord");
        // The next launch stays signed out, so silent sign-in fails and a toast appears before any
        // command.
        string launch = output.Substring(0, output.IndexOf("> call"));
        Assert.Contains("play games: silent sign-in failed", launch);
        Assert.Contains("toast: Sign_in failed, Please Check You Internet!", launch);
        Assert.Contains("play games: sign-in succeeded", PlayerRun.After(output, "call HSGooglePlayServices HSGooglePlayServices.SignIn"));
        Assert.Contains("play games: leaderboards screen", PlayerRun.After(output, "call ADTest ADTest.ShowLoadBord"));
        // After the explicit sign-in, a further launch signs in silently again.
        Assert.Contains("play games: silent sign-in succeeded", run.Play());
    }

    [Fact]
    public void TheBackKeyOffersPromotedGamesInTurnOrTheExitDialog()
    {
        using var run = new PlayerRun();
        string output = run.Play("key escape", "wait 0.5", "show moreGame", "click googlePlayBtn", "click cancelBtn", "wait 0.5", "key escape", "wait 0.5", "click googlePlayBtn",
            "click cancelBtn", "wait 0.5", "click MoreGameBtn", "click MoreGameBtn", "click SettingsBtn", "wait 0.5", "key escape", "wait 0.5", "show Settings", "key escape", "wait 0.5", "click exitBtn", "show");
        Assert.Contains("LargeImage sprite=texture 640x360", PlayerRun.After(output, "show moreGame"));
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.promogameone", PlayerRun.After(output, "click googlePlayBtn"));
        // The second back-key press is found by searching past the first one.
        string second = output.Substring(output.IndexOf("> key escape", output.IndexOf("> key escape") + 1));
        Assert.Contains("promogametwo", PlayerRun.After(second, "click googlePlayBtn"));
        // The MoreGameBtn clicks alternate between the same two promoted games as the back key
        // does.
        string[] pages = Regex.Split(output, "> click MoreGameBtn\n");
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.promogameone", pages[1]);
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=com.example.promogametwo", pages[2]);
        Assert.Contains("error: no active object at Settings", PlayerRun.After(output, "show Settings"));
        Assert.Contains("quit", PlayerRun.After(output, "click exitBtn"));
        // Quitting stops the script, so the final show command never runs.
        Assert.DoesNotContain("> show\n", output);

        using var game = run.Start();
        game.Play();
        // Deleting the saved .bin pictures leaves nothing to promote, so the back key opens the
        // exit dialog instead.
        foreach (string picture in Directory.GetFiles(run.Data, "*.bin")) File.Delete(picture);
        output = game.Play("key escape", "wait 0.5", "show ExitDialog");
        Assert.Contains("DialogBg", PlayerRun.After(output, "show ExitDialog"));
    }

    [Fact]
    public void ClearingTheLastChallengeLevelReportsTheTierAndTheFinishPanelsVideoPays()
    {
        using var run = new PlayerRun();
        run.Play();
        // The save puts the player on the challenge tier at level 59, with both guides already
        // seen.
        run.Edit(("FirstGuide", "1"), ("FirstTipGuid", "1"), ("ChallengeLevel", "59"), ("SelectMap", "59"), ("UnlockChallengeLevel", "1"), ("LevelType", "Challenge"));
        // The page for level 59 starts at 46, so Level15 is level 60, shown as C-60. The seven
        // drags then place the pieces that clear the board.
        string output = run.Play("click PlayBtn", "wait 3", "click Level15", "wait 3", "show NowLevel", "drag DragBlockComponent0 0 1", "drag DragBlockComponent1 1 0",
            "drag DragBlockComponent2 1 2", "drag DragBlockComponent3 2 1", "drag DragBlockComponent4 3 1", "drag DragBlockComponent5 3 3", "drag DragBlockComponent6 4 2",
            "wait 6", "click WatchAdAnima", "wait 5", "show bonusImage", "click nextImage", "wait 4");
        Assert.Contains("NowLevel text=\"C-60\"", output);
        Assert.Contains("ad: banner shown", output);
        // The finish panel's video pays a reward and reports the reward achievement.
        Assert.Contains(Reward, PlayerRun.After(output, "click WatchAdAnima"));
        Assert.Matches("ShowText text=\"1[34]\\d|150\"", PlayerRun.After(output, "show bonusImage"));
        Assert.Contains("achievement: ACHIEVEMENT_ID_CLEAR_CHALLENGE_LEVEL", PlayerRun.After(output, "wait 4"));
        Assert.Contains("scene: LevelSelect", PlayerRun.After(output, "wait 4"));
        // Clearing the level saves ChallengeLevel as 60.
        Assert.Contains("ChallengeLevel=60", run.Prefs);
    }
}
