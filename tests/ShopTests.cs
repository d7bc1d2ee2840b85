/*
 * Tests the shop and theme panels through the scripted session, each starting from a save edited
 * to 500 coins after a first launch. Purchases must move coins and goods together, and dialogs
 * must close on their buttons. The chosen theme must change the sprites of the next board.
 */
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheShopSellsTipsForCoinsAndRefusesWhenCoinsAreShort()
    {
        using var run = new PlayerRun();
        // The first Play writes the default save so that Edit has a file to change.
        run.Play();
        run.Edit(("Coin", "500"));
        string output = run.Play("click ShopBtn", "wait 0.5", "show Shop/Bg", "click shopItem1/buygoodsBtn", "wait 0.5", "click PurchaseDialog/DiKuang/confirm", "wait 1",
            "show PurchaseSuccess", "show coinsCount", "show TipsCount", "click PurchaseSuccess/DiKuang/confirm", "wait 0.5", "show PurchaseSuccess",
            "click shopItem3/buygoodsBtn", "wait 0.5", "show CoinStorage", "click CoinStorage/DiKuang/closed", "wait 0.5", "show CoinStorage", "click Shop/Bg/closeBtn", "wait 0.5", "show Shop");
        string shop = PlayerRun.After(output, "show Shop/Bg");
        Assert.Contains("coinsCount text=\"500\"", shop);
        Assert.Contains("TipsCount text=\"5\"", shop);
        Assert.Contains("DiKuang", PlayerRun.After(output, "show PurchaseSuccess"));
        // Buying shopItem1 takes 100 coins (500 to 400) and adds 5 tips (5 to 10).
        Assert.Contains("coinsCount text=\"400\"", PlayerRun.After(output, "show coinsCount"));
        Assert.Contains("TipsCount text=\"10\"", PlayerRun.After(output, "show TipsCount"));
        Assert.Contains("error: no active object at PurchaseSuccess", output.Substring(output.IndexOf("> click PurchaseSuccess")));
        Assert.Contains("DiKuang", PlayerRun.After(output, "show CoinStorage"));
        Assert.Contains("error: no active object at CoinStorage", output.Substring(output.IndexOf("> click CoinStorage")));
        Assert.Contains("error: no active object at Shop", PlayerRun.After(output, "show Shop"));
        Assert.Contains("Coin=400", run.Prefs);
    }

    [Fact]
    public void ThemesAreBoughtChosenAndDrawTheNextBoard()
    {
        using var run = new PlayerRun();
        run.Play();
        run.Edit(("Coin", "500"));
        string output = run.Play("click ThemeBtn", "wait 0.5", "show themeItem1", "click themeItem2", "wait 0.4", "show TipsInfo", "wait 1.5", "click themeItem2", "show themeItem1",
            "show themeItem2", "click themeItem6", "wait 0.5", "show TipsInfo", "click failedByGoods/closeBtn", "show TipsInfo", "click themeBg/closeBtn", "wait 0.5",
            "click PlayBtn", "wait 3", "click Level1", "wait 3", "show DragBlockComponent0");
        Assert.Contains("OnOff sprite=theme_on", PlayerRun.After(output, "show themeItem1"));
        Assert.Contains("congratulationInfo", PlayerRun.After(output, "show TipsInfo"));
        string chosen = output.Substring(output.IndexOf("> wait 1.5"));
        // Clicking a bought theme again selects it, and the first theme turns off.
        Assert.Contains("LockedImage sprite=theme_item_off\n  OnOff sprite=theme_off", PlayerRun.After(chosen, "show themeItem1"));
        Assert.Contains("LockedImage sprite=theme_item_on\n  OnOff sprite=theme_on", PlayerRun.After(chosen, "show themeItem2"));
        string shortage = output.Substring(output.IndexOf("> click themeItem6"));
        Assert.Contains("failedByGoods", PlayerRun.After(shortage, "show TipsInfo"));
        // Closing failedByGoods leaves TipsInfo with no child lines.
        Assert.Equal("TipsInfo at=0,0\n", PlayerRun.After(output.Substring(output.IndexOf("> click failedByGoods")), "show TipsInfo"));
        Assert.Contains("sprite=puz_piece_a77", PlayerRun.After(output, "show DragBlockComponent0"));
        // themeItem2 costs 200 (500 to 300), since themeItem6 was refused and charged nothing.
        Assert.Contains("Coin=300", run.Prefs);
        Assert.Contains("UnlockGemstone=1", run.Prefs);
        // The unlock and style keys tie themeItem2 to the Gemstone style, whose piece sprite is
        // drawn on the next board.
        Assert.Contains("SelectSpriteStyle=Gemstone", run.Prefs);
    }
}
