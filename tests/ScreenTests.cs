/*
 * Checks where bars and buttons end up after their entrance moves, on a tall 1080x2340 screen and
 * on the default screen. A helper compares only the first line printed for each shown object. On
 * the tall screen the level's main camera gets size 5.2, against 5 on the default screen.
 */
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Only the first line of each show block is compared, so child lines do not affect the result.
    /// </summary>
    static void At(string output, string name, string line) { Assert.StartsWith(line + "\n", PlayerRun.After(output, "show " + name)); }

    [Fact]
    public void BarsAndButtonsReachTheirPlacesAndANarrowScreenWidensTheCamera()
    {
        using var run = new PlayerRun();
        // The four-second waits let entrance moves finish before positions are read.
        string output = run.PlayOn("1080x2340", "wait 2", "show title", "show Logo", "show SettingsBtn", "show style", "show more", "click PlayBtn", "wait 4", "show TopBg", "show CoinAnima",
            "show SettingBtn", "show CloseBtn", "show WatchAdBtn", "click Level1", "wait 4", "show Main Camera", "show top", "show coin", "show BackBtn", "show GetTipsBtn");
        At(output, "title", "title sprite=title at=0,100");
        At(output, "Logo", "Logo sprite=Logo at=0,270");
        At(output, "SettingsBtn", "SettingsBtn sprite=SettingsBtn at=-250,40");
        At(output, "style", "style at=-80,14.5");
        At(output, "more", "more at=250,40");
        At(output, "TopBg", "TopBg sprite=TopBg at=0,15");
        At(output, "CoinAnima", "CoinAnima sprite=CoinAnima at=-150,0");
        At(output, "SettingBtn", "SettingBtn sprite=SettingBtn at=-250,27");
        At(output, "CloseBtn", "CloseBtn sprite=CloseBtn at=250,8");
        At(output, "WatchAdBtn", "WatchAdBtn sprite=WatchAdBtn at=163,-450");
        At(output, "Main Camera", "Main Camera size=5.2 at=0,0");
        At(output, "top", "top sprite=top at=0,29.8");
        At(output, "coin", "coin sprite=coin at=-150,14");
        At(output, "BackBtn", "BackBtn sprite=BackBtn at=-90,24");
        At(output, "GetTipsBtn", "GetTipsBtn sprite=GetTipsBtn at=270,38");

        run.Edit(("FirstGuide", "1"));
        // This run uses the default screen and enters level select through DailyQuest with the
        // guide already seen, so the positions differ from the first run.
        output = run.Play("click DailyQuest", "wait 4", "show TopBg", "show CoinAnima", "show SettingBtn", "show WatchAdBtn", "click CloseBtn", "wait 3", "click PlayBtn", "wait 3", "click Level1", "wait 3", "show Main Camera");
        At(output, "TopBg", "TopBg sprite=TopBg at=0,560");
        At(output, "CoinAnima", "CoinAnima sprite=CoinAnima at=-150,100");
        At(output, "SettingBtn", "SettingBtn sprite=SettingBtn at=-250,0");
        At(output, "WatchAdBtn", "WatchAdBtn sprite=WatchAdBtn at=300,-420");
        At(output, "Main Camera", "Main Camera size=5 at=0,0");
    }
}
