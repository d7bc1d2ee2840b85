/*
 * Scripts the game through PlayerRun (click, wait, drag, show and prefs commands) and checks the
 * printed log for the daily-task screen. The screen stays shut until the guide is done, and its
 * tiers lock by star count. A solved task pays coins once, starts a countdown and offers ads.
 * Solve turns the level number printed in the log into the drag commands that finish that map.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class DailyTaskTests
{
    /// <summary>The board cell of each piece's first cell in the solution of maps 0 (the guide's drags) to 4.</summary>
    static readonly string[][] Solutions =
    {
        new[] { "3 2", "3 1", "0 0", "0 2" },
        new[] { "0 1", "1 0", "1 3", "2 1" },
        new[] { "0 1", "1 0", "2 1", "3 0", "4 1" },
        new[] { "0 1", "1 0", "1 3", "2 2", "3 0", "3 3" },
        new[] { "0 1", "1 0", "1 2", "2 1", "3 1", "3 3", "4 2" },
    };

    /// <summary>
    /// The map number is read from "GameLevel:N" in the log, and that map's row is turned into one
    /// drag per piece, piece i going to cell i. For example, "GameLevel:2" gives "drag
    /// DragBlockComponent0 0 1" up to "drag DragBlockComponent4 4 1". With no such text, int.Parse
    /// receives an empty string and throws.
    /// </summary>
    public static string[] Solve(string output)
    {
        int map = int.Parse(Regex.Match(output, "GameLevel:(\\d+)").Groups[1].Value);
        return Solutions[map].Select((cell, i) => "drag DragBlockComponent" + i + " " + cell).ToArray();
    }

    [Fact]
    public void DailyTasksOpenOnlyAfterTheGuideAndLockTiersByStars()
    {
        using var run = new PlayerRun();
        string output = run.Play("click DailyQuest", "wait 3");
        // On a fresh save, clicking DailyQuest changes no scene.
        Assert.DoesNotContain("scene:", PlayerRun.After(output, "wait 3"));

        // Once FirstGuide and Star are set to 1, the screen opens. One star leaves NormalTask
        // locked, and starting it shows the 9-star message.
        run.Edit(("FirstGuide", "1"), ("Star", "1"));
        output = run.Play("click DailyQuest", "wait 3", "show EasyTask", "show NormalTask", "click NormalTask/startGame", "wait 0.1", "show ToManyRequest(Clone)", "wait 1.5",
            "show ToManyRequest(Clone)", "click SettingBtn", "wait 0.5", "click closeBtn", "wait 0.5", "show Settings", "click CloseBtn", "wait 3");
        Assert.Contains("scene: DailyTask", output);
        Assert.Contains("startGame sprite=task_start", PlayerRun.After(output, "show EasyTask"));
        Assert.Contains("lockImg", PlayerRun.After(output, "show NormalTask"));
        Assert.Contains("message text=\"9 Stars Are Required", output);
        // Cutting the log at "> wait 1.5" selects the second "show ToManyRequest(Clone)". That
        // checks the clone is gone after the wait, while the first show, taken before the wait, is
        // left unchecked.
        Assert.Contains("error: no active object at ToManyRequest(Clone)", PlayerRun.After(output.Substring(output.IndexOf("> wait 1.5")), "show ToManyRequest(Clone)"));
        Assert.Contains("error: no active object at Settings", PlayerRun.After(output, "show Settings"));
        Assert.Contains("scene: Cover", output.Substring(output.IndexOf("> click CloseBtn")));
    }

    [Fact]
    public void ADailyTaskPaysOnceAndStartsItsCooldown()
    {
        using var run = new PlayerRun();
        run.Play();
        run.Edit(("FirstGuide", "1"), ("FirstTipGuid", "1"), ("Star", "1"));
        string output;
        // One started game spans both Play calls, so the level number that Solve reads from the
        // first output matches the level the second call plays.
        using (var game = run.Start())
        {
            output = game.Play("click DailyQuest", "wait 3", "click EasyTask/startGame", "wait 3");
            output = game.Play(Solve(output).Concat(new[] { "prefs", "wait 2.5", "show Count", "click WatchAdAnima", "wait 5", "show Count", "click close", "wait 4", "show EasyTask",
                "click WatchAdBtn", "wait 5", "show Coins" }).ToArray());
        }
        Assert.Contains("achievement: ACHIEVEMENT_ID_COMPLETE_DAILY_TASK", output);
        Assert.Contains("Coin=50\n", PlayerRun.After(output, "prefs"));
        Assert.Contains("Count text=\"50\"", output);
        Assert.Contains("scene: DailyTask", PlayerRun.After(output, "wait 4"));
        // The regex accepts any countdown from 01:59:50 to 01:59:59, which leaves room for the
        // seconds the script's waits take.
        Assert.Matches("startGame sprite=task_gray\n    countDown text=\"01:59:5\\d\"\n", PlayerRun.After(output, "show EasyTask"));
        Assert.Contains("EasytargetTime=", run.Prefs);
        string[] counts = Regex.Matches(output, "Count text=\"(\\d+)\"").Select(m => m.Groups[1].Value).ToArray();
        // counts[1] is the Count read after the ad animation, which must land between 140 and 160.
        Assert.InRange(int.Parse(counts[1]), 140, 160);
        Assert.Contains("ad: AppLovin rewarded video", PlayerRun.After(output, "click WatchAdBtn"));
        Assert.InRange(int.Parse(Regex.Match(PlayerRun.After(output, "show Coins"), "\\d+").Value), 230, 270);

        output = run.Play("show DailyQuest", "wait 1", "show DailyQuest");
        // The anchors make the DailyQuest line the whole output of the second show, so no child or
        // extra state may be printed after one more second.
        Assert.Matches("^DailyQuest sprite=DailyQuest at=[-0-9.,]+\n$", PlayerRun.After(output, "show DailyQuest"));
    }
}
