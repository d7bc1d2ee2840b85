// The scenes and prefabs of the game, laid out as the editor's scene files would: the objects the
// code looks up by name, the components it expects on them, the public fields wired, blank
// placeholder sprites, and the buttons whose handlers the scene files hold.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Caches one Sprite per name, so every call with the same name returns the same object and
    /// references set in different panels compare equal.
    /// </summary>
    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    /// <summary>A blank placeholder sprite of that name.</summary>
    static Sprite Spr(string name)
    {
        // The sprite is created on first use and reused afterwards.
        if (!sprites.TryGetValue(name, out Sprite s)) sprites[name] = s = new Sprite(name);
        return s;
    }

    /// <summary>
    /// Creates a UI object, parents it without keeping its world position, then sets its local
    /// position and active state. Objects built with active false stay hidden until game code turns
    /// them on.
    /// </summary>
    static GameObject UI(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject g = GameObject.CreateUI(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }
    static Image Img(string name, Transform parent, string sprite = null, float x = 0, float y = 0, bool active = true)
    {
        Image i = UI(name, parent, x, y, active).AddComponent<Image>();
        // Without a sprite name the object's own name is used, so "show" prints sprite=Logo for
        // the object Logo.
        i.sprite = Spr(sprite ?? name);
        return i;
    }
    static Text Txt(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        Text t = UI(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }
    static Button Btn(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        // A button is an Image whose sprite is named after the button, with the Button added to
        // the same object.
        return Img(name, parent, name, x, y, active).gameObject.AddComponent<Button>();
    }
    /// <summary>
    /// Listeners are added as persistent, as handlers saved in a scene file would be. The button is
    /// returned, so a wired button can be assigned in the same expression.
    /// </summary>
    static Button Wire(Button b, Action a) { b.onClick.AddPersistentListener(() => a()); return b; }
    static Animation Anim(GameObject g, params string[] clips)
    {
        // An existing Animation is reused, so several calls on one object add clips to one
        // component. WatchAdAnima relies on this to hold both "GameOverAD" and "AdAniam".
        Animation a = g.GetComponent<Animation>() ?? g.AddComponent<Animation>();
        // Every clip gets a length of 1.
        foreach (string c in clips) a.AddClip(c, 1f);
        return a;
    }
    static Transform Canvas()
    {
        // The canvas is centred at half the screen size and sized to the full screen, as given by
        // --screen.
        GameObject canvas = UI("Canvas", null, Screen.width / 2f, Screen.height / 2f);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    public static void Register()
    {
        // The keys are the scene names that Runtime loads; Program opens "Cover" first.
        Runtime.SceneBuilders["Cover"] = BuildCover;
        Runtime.SceneBuilders["Loading"] = BuildLoading;
        Runtime.SceneBuilders["LevelSelect"] = BuildLevelSelect;
        Runtime.SceneBuilders["Main"] = BuildMain;
        Runtime.SceneBuilders["DailyTask"] = BuildDailyTask;
        // Prefabs are registered once here, not each time a scene is built.
        RegisterPrefabs();
    }

    // ---- shared panels ----

    static GameSettings Settings(Transform canvas)
    {
        // The panel starts inactive and its background at zero scale, so it is invisible until
        // game code opens and scales it. Cover, LevelSelect, Main and DailyTask each build their
        // own copy.
        GameObject panel = UI("Settings", canvas, 0, 0, false);
        GameSettings gs = panel.AddComponent<GameSettings>();
        gs.OnSprite = Spr("music_on");
        gs.OffSprite = Spr("music_off");
        gs.SettingsBG = Img("SettingsBG", panel.transform).transform;
        // Zero scale leaves the background as the point that an opening tween scales up from.
        gs.SettingsBG.localScale = Vector3.zero;
        gs.bgmbtn = Btn("bgmbtn", gs.SettingsBG, -100, 0);
        gs.soundbtn = Btn("soundbtn", gs.SettingsBG, 100, 0);
        gs.closeBtn = Btn("closeBtn", gs.SettingsBG, 250, 300);
        return gs;
    }

    static GameObject MoreGames(Transform canvas)
    {
        GameObject panel = UI("moreGame", canvas, 0, 0, false);
        MoreGame mg = panel.AddComponent<MoreGame>();
        Transform bg = Img("DialogBg", panel.transform).transform;
        bg.localScale = Vector3.zero;
        mg.largeBrn = Btn("LargeImage", bg, 0, 100);
        // LargeImage is the Image of the largeBrn button itself, not a separate object.
        mg.LargeImage = mg.largeBrn.GetComponent<Image>();
        mg.exitBtn = Btn("exitBtn", bg, -200, -200);
        mg.googlePlayBtn = Btn("googlePlayBtn", bg, 0, -200);
        mg.cancelBtn = Btn("cancelBtn", bg, 200, -200);
        return panel;
    }

    static GameObject ExitDialog(Transform canvas, GameObject moreGame)
    {
        GameObject panel = UI("ExitDialog", canvas, 0, 0, false);
        Transform bg = Img("DialogBg", panel.transform).transform;
        bg.localScale = Vector3.zero;
        // Confirm calls ExitGame on the MoreGame component of the panel passed in, so each scene
        // must build MoreGames before ExitDialog.
        Wire(Btn("confirm", bg, -100, -100), () => moreGame.GetComponent<MoreGame>().ExitGame());
        // Cancel shrinks the background over 0.3 seconds and deactivates the panel only when that
        // tween completes.
        Wire(Btn("cancel", bg, 100, -100), () => bg.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() => panel.SetActive(false)));
        return panel;
    }

    static void WatchAdTipInfo(Transform canvas)
    {
        // Created active but at zero scale, so it prints in "show" yet stays invisible until
        // scaled.
        Img("WatchAdTipInfo", canvas).transform.localScale = Vector3.zero;
    }

    // ---- Cover ----

    static readonly string[] soundClips = { "StartButton", "PickBack", "PickRight", "Pick", "Congratulation", "ButtonClick", "Tips", "ClickNot", "FirstStar", "SecondStar", "ThirdStar", "BannerAppear", "GameFinish", "CoinAdd" };

    static void Managers()
    {
        // The managers are plain GameObjects outside the canvas. The listener object is parented
        // under HSAD.
        GameObject hsad = new GameObject("HSAD");
        hsad.AddComponent<HSAD>();
        GameObject listener = new GameObject("ApplovinRewardAd");
        listener.transform.SetParent(hsad.transform, false);
        listener.AddComponent<ApplovinListener>();
        new GameObject("HSGooglePlayServices").AddComponent<HSGooglePlayServices>();
        GameObject sound = new GameObject("SoundController");
        SoundController sc = sound.AddComponent<SoundController>();
        sc.audioSource = sound.AddComponent<AudioSource>();
        sc.SoundClips = soundClips.Select(n => new AudioClip(n)).ToArray();
        GameObject music = new GameObject("MusicController");
        MusicController mc = music.AddComponent<MusicController>();
        mc.audioSource = music.AddComponent<AudioSource>();
        mc.MusiClips = new[] { new AudioClip("BackgroundMusic") };
        // The only music clip is preassigned and set to loop, so starting the source plays it
        // continuously.
        mc.audioSource.clip = mc.MusiClips[0];
        mc.audioSource.loop = true;
        new GameObject("UISpriteManager").AddComponent<UISpriteManager>();
        new GameObject("HSJsonManager").AddComponent<HSJsonManager>();
        new GameObject("GAv3").AddComponent<GoogleAnalyticsV3>();
        new GameObject("LanaguageSet").AddComponent<LanaguageSet>();
    }

    static void BuildCover()
    {
        Transform canvas = Canvas();
        // Cover sits on the canvas, and its fields are filled from the objects built below.
        Cover cover = canvas.gameObject.AddComponent<Cover>();
        Managers();
        cover.Logo = Img("Logo", canvas, null, 0, 800).gameObject;
        cover.title = Img("title", canvas, null, 0, 700).gameObject;
        cover.titleLogo = Img("titleLogo", cover.Logo.transform);
        // The keys rise from 1 to 1.05 at time 1 and fall back to 1 at time 2.
        cover.animaCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1.05f), new Keyframe(2, 1));
        Transform menu = UI("Menu", canvas).transform;
        // Both menu clips live on the Menu object, which also holds PlayBtn and DailyQuest.
        cover.PlayAnimation = Anim(menu.gameObject, "ButtonAppeared", "ButtonLoop");
        cover.PlayBtn = Btn("PlayBtn", menu, 0, 0);
        cover.DailyQuest = Btn("DailyQuest", menu, 0, -150);
        cover.DailyQuest.gameObject.AddComponent<CanvasGroup>();
        cover.bottom = UI("bottom", canvas, 0, -300).gameObject;
        Transform bottom = cover.bottom.transform;
        cover.SettingsBtn = Btn("SettingsBtn", bottom, -250, -100);
        cover.style = UI("style", bottom, -80, -100);
        cover.StyleBtn = Btn("StyleBtn", cover.style.transform);
        cover.shop = UI("shop", bottom, 80, -100);
        cover.ShopBtn = Btn("ShopBtn", cover.shop.transform);
        cover.more = UI("more", bottom, 250, -100);
        cover.MoreGameBtn = Btn("MoreGameBtn", cover.more.transform);
        // ThemeBtn is not a Cover field. Its handler is wired below once the theme panel exists.
        Button themeBtn = Btn("ThemeBtn", menu, 0, -300);

        cover.settingsBG = Settings(canvas).SettingsBG;
        cover.shopBG = ShopPanel(canvas).ChildBG;
        ThemeSettings theme = ThemePanel(canvas);
        cover.themeBg = theme.themeBg;
        Wire(themeBtn, () =>
        {
            // Activate, refresh, then scale up: the theme panel is drawn current before its
            // background grows in.
            theme.gameObject.SetActive(true);
            theme.RefreshUI();
            theme.themeBg.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        });
        cover.moreGame = MoreGames(canvas);
        cover.ExitDialog = ExitDialog(canvas, cover.moreGame);
        // ADTest is placed at x = 2000, beyond the canvas width for common screen sizes.
        UI("ADTest", canvas, 2000, 0).AddComponent<ADTest>();
        WatchAdTipInfo(canvas);
    }

    static Shop ShopPanel(Transform canvas)
    {
        // The shop starts inactive, with its background at zero scale like the other panels.
        GameObject panel = UI("Shop", canvas, 0, 0, false);
        Shop shop = panel.AddComponent<Shop>();
        shop.ChildBG = Img("Bg", panel.transform).transform;
        shop.ChildBG.localScale = Vector3.zero;
        shop.coinsCount = Txt("coinsCount", shop.ChildBG, "", -100, 400);
        shop.TipsCount = Txt("TipsCount", shop.ChildBG, "", 100, 400);
        shop.closeBtn = Btn("closeBtn", shop.ChildBG, 300, 450);
        // One set of three dialogs is shared by all shop items.
        GameObject purchase = Dialog("PurchaseDialog", panel.transform);
        GameObject success = Dialog("PurchaseSuccess", panel.transform);
        GameObject shortage = Dialog("CoinStorage", panel.transform);
        // Price is the number of tips an item gives and Count its cost in coins.
        int[] tips = { 5, 15, 30 }, costs = { 100, 250, 450 };
        // Items stack downward by 150: item 1 at y 250, item 2 at 100, item 3 at -50. Item 2, for
        // example, gets Price 15 and Count 250.
        for (int i = 0; i < 3; i++)
        {
            GameObject item = UI("shopItem" + (i + 1), shop.ChildBG, 0, 250 - i * 150);
            shopItem si = item.AddComponent<shopItem>();
            si.Price = tips[i];
            si.Count = costs[i];
            si.buygoodsBtn = Btn("buygoodsBtn", item.transform, 200, 0);
            si.PurchaseDialog = purchase;
            si.PurchaseSuccess = success;
            si.CoinStorage = shortage;
        }
        GameObject watch = UI("WatchAdShopItem", shop.ChildBG, 0, -250);
        watch.AddComponent<WatchAdShopItem>().watchAd = Btn("watchAd", watch.transform, 200, 0);
        return shop;
    }

    static GameObject Dialog(string name, Transform parent)
    {
        // Each dialog starts inactive with its box at zero scale. Its confirm and closed buttons
        // get no listeners here.
        GameObject d = UI(name, parent, 0, 0, false);
        Transform box = Img("DiKuang", d.transform).transform;
        box.localScale = Vector3.zero;
        Btn("confirm", box, -100, -100);
        Btn("closed", box, 100, -100);
        return d;
    }

    static ThemeSettings ThemePanel(Transform canvas)
    {
        GameObject panel = UI("Theme", canvas, 0, 0, false);
        ThemeSettings ts = panel.AddComponent<ThemeSettings>();
        ts.themeBg = Img("themeBg", panel.transform).transform;
        ts.themeBg.localScale = Vector3.zero;
        ts.OnSprite = Spr("theme_on");
        ts.OffSprite = Spr("theme_off");
        // The close button calls ThemeSettings.Closed.
        Wire(Btn("closeBtn", ts.themeBg, 300, 500), ts.Closed);

        // TipsInfo and its three popups start inactive and at zero scale. The theme items reach it
        // through their tipsInfo field.
        GameObject tips = UI("TipsInfo", panel.transform, 0, 0, false);
        TipsInfo ti = tips.AddComponent<TipsInfo>();
        ti.congratulationInfo = Img("congratulationInfo", tips.transform, null, 0, 0, false).gameObject;
        ti.congratulationInfo.transform.localScale = Vector3.zero;
        ti.failedByGoods = Img("failedByGoods", tips.transform, null, 0, 0, false).gameObject;
        ti.failedByGoods.transform.localScale = Vector3.zero;
        Wire(Btn("closeBtn", ti.failedByGoods.transform, 200, 150), ti.ClosedFailedGoods);
        // Wire returns the button, so watchAd is both wired to WatchAd and stored on TipsInfo.
        ti.watchAd = Wire(Btn("watchAd", ti.failedByGoods.transform, 0, -150), ti.WatchAd);
        ti.addCoinInfo = Img("addCoinInfo", tips.transform, null, 0, 0, false).gameObject;
        ti.addCoinInfo.transform.localScale = Vector3.zero;
        ti.ShowText = Txt("ShowText", ti.addCoinInfo.transform);

        string[] names = { "Classic", "Gemstone", "Candy", "Spar", "Emotion1", "Emotion2" };
        var marks = new List<Image>();
        // Six items in two columns and three rows: x = -150 + (i % 2)·300 and y = 300 - (i /
        // 2)·250. Item 4 (i = 3), for example, sits at (150, 50).
        for (int i = 0; i < 6; i++)
        {
            GameObject item = Img("themeItem" + (i + 1), ts.themeBg, "theme_" + names[i], -150 + (i % 2) * 300, 300 - (i / 2) * 250).gameObject;
            themeItem it = item.AddComponent<themeItem>();
            // The style is cast from the index, so item i shows style number i, in the order of
            // the names array.
            it.style = (SpriteStyle)i;
            // Item 1 is free and the only one unlocked at start. The others cost 100 + i·100, from
            // 200 up to 600.
            it.count = i == 0 ? 0 : 100 + i * 100;
            it.isUnlock = i == 0;
            it.tipsInfo = tips;
            it.onSprite = Spr("theme_item_on");
            it.offSprite = Spr("theme_item_off");
            it.LockSprite = Spr("theme_item_lock");
            it.LockedImage = Img("LockedImage", item.transform);
            it.payCoins = Img("payCoins", item.transform, null, 0, -80);
            it.pay = Txt("pay", it.payCoins.transform);
            marks.Add(Img("OnOff", item.transform, "theme_off", 80, 80));
            Button b = item.AddComponent<Button>();
            // One Button gets two listeners, wired in this order: the item's unlock handler, then
            // the panel refresh.
            Wire(b, it.OnUnlockClick);
            Wire(b, ts.RefreshUI);
        }
        // The marks are collected in item order, so onOffImages[i] belongs to themeItem i+1.
        ts.onOffImages = marks.ToArray();
        return ts;
    }

    // ---- Loading ----

    static void BuildLoading()
    {
        Transform canvas = Canvas();
        Loading loading = canvas.gameObject.AddComponent<Loading>();
        loading.LoaingImage = Img("LoaingImage", canvas);
        // The bar starts empty, so "show" reports fill=0 until loading advances it.
        loading.LoaingImage.fillAmount = 0;
    }

    // ---- LevelSelect ----

    static readonly string[] tiers = { "Easy", "Normal", "Hard", "Challenge" };
    /// <summary>
    /// Indexed in parallel with tiers, so Easy has 14 pages, Normal 10, Hard 6 and Challenge 4.
    /// </summary>
    static readonly int[] pageCounts = { 14, 10, 6, 4 };

    static void BuildLevelSelect()
    {
        Transform canvas = Canvas();
        // All three controllers sit on the canvas, and their fields are wired to the objects built
        // below.
        LevelSelect ls = canvas.gameObject.AddComponent<LevelSelect>();
        LevelSelectAnimation anim = canvas.gameObject.AddComponent<LevelSelectAnimation>();
        FourTypeSelect four = canvas.gameObject.AddComponent<FourTypeSelect>();

        anim.TopBg = Img("TopBg", canvas, null, 0, 700).gameObject;
        anim.CoinAnima = Img("CoinAnima", anim.TopBg.transform, null, -150, 100).gameObject;
        ls.Coins = Txt("Coins", anim.CoinAnima.transform);
        anim.StarAnima = Img("StarAnima", anim.TopBg.transform, null, 150, 100).gameObject;
        ls.Star = Txt("Star", anim.StarAnima.transform);

        Transform buttons = UI("FourTypeSelect", canvas, 0, 450).transform;
        var tierButtons = new List<GameObject>();
        var panels = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            // Tier buttons sit at x = -270, -90, 90 and 270, named after their tiers, for example
            // "EasyBtn".
            Button b = Btn(tiers[i] + "Btn", buttons, -270 + i * 180, 0);
            SelectedIcon icon = b.gameObject.AddComponent<SelectedIcon>();
            icon.highlight = Img("Selected", b.transform, "tier_selected", 0, 0, false).gameObject;
            icon.lockedSprite = Spr("tier_locked");
            icon.unlockedSprite = Spr("tier_unlocked");
            icon.selectedSprite = Spr("tier_selected");
            tierButtons.Add(b.gameObject);
            // Each tier gets its own panel, in the same index order as its button.
            panels.Add(LevelPanel(canvas, i));
        }
        four.fourSelectButton = tierButtons.ToArray();
        // The same panels are handed to both FourTypeSelect and LevelSelect, in the same order.
        four.FourTypePanel = panels.ToArray();
        ls.fourLevelPanel = panels.ToArray();
        // Only Normal, Hard and Challenge get "NormalAppeared" clips. Easy gets none.
        anim.normalAnima1 = Anim(tierButtons[1], "NormalAppeared");
        anim.normalAnima2 = Anim(panels[1], "NormalAppeared");
        anim.HardAnima1 = Anim(tierButtons[2], "NormalAppeared");
        anim.HardAnima2 = Anim(panels[2], "NormalAppeared");
        anim.ChallengeAnima1 = Anim(tierButtons[3], "NormalAppeared");
        anim.ChallengeAnima2 = Anim(panels[3], "NormalAppeared");

        anim.bottom = UI("bottom", canvas, 0, -700).gameObject;
        (ls.SettingBtn, ls.CloseBtn, ls.WatchAdBtn, ls.AdRewardImage, ls.RewardCoin) = BottomBar(canvas, anim.bottom.transform, -450);
        anim.setting = ls.SettingBtn.gameObject;
        anim.back = ls.CloseBtn.gameObject;
        anim.watchAd = ls.WatchAdBtn.gameObject;

        GameObject notice = UI("congrationTips", canvas, 0, 0, false);
        CongratulationTips tips = notice.AddComponent<CongratulationTips>();
        Transform image = Img("Image", notice.transform).transform;
        image.localScale = Vector3.zero;
        tips.label = Txt("label", image);
        // The close button only deactivates the notice. It plays no animation.
        Wire(Btn("closeBtn", image, 250, 150), () => notice.SetActive(false));
        anim.congrationTips = notice;

        ls.SettingBg = Settings(canvas).SettingsBG;
        ls.moreGame = MoreGames(canvas);
        ls.ExitDialog = ExitDialog(canvas, ls.moreGame);
    }

    /// <summary>The settings and close buttons of a bottom bar, the watch-ad button that slides in, and its reward popup.</summary>
    static (Button, Button, Button, Image, Text) BottomBar(Transform canvas, Transform bottom, float adY)
    {
        // The watch-ad button is parented to the canvas rather than the bar. It starts at zero
        // scale at x = 500 and the given y.
        Button watchAd = Btn("WatchAdBtn", canvas, 500, adY);
        watchAd.transform.localScale = Vector3.zero;
        // The reward popup starts inactive and at zero scale. Its RewardCoin text is the last
        // element of the tuple.
        Image reward = Img("AdRewardImage", canvas, null, 0, 0, false);
        reward.transform.localScale = Vector3.zero;
        return (Btn("SettingBtn", bottom, -250, -100), Btn("CloseBtn", bottom, 250, -100), watchAd, reward, Txt("RewardCoin", reward.transform));
    }

    static GameObject LevelPanel(Transform canvas, int tier)
    {
        // The panel is named after its tier and starts inactive. Its LevelType is cast from the
        // tier index.
        GameObject panel = UI(tiers[tier], canvas, 0, -50, false);
        LevelSelectPageView view = panel.AddComponent<LevelSelectPageView>();
        view.LevelSelectType = (LevelType)tier;
        view.mPageCount = pageCounts[tier];
        GameObject scroll = UI("ScrollView", panel.transform);
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(600, 800);
        ScrollRect rect = scroll.AddComponent<ScrollRect>();
        rect.content = (RectTransform)UI("Content", scroll.transform).transform;
        view.mLoopListView = scroll.AddComponent<LoopListView2>();
        // The page prefab is built per tier, because every slot's root field points at this tier's
        // panel.
        view.mLoopListView.mItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = LevelPage(panel) });
        view.mDotsRootObj = UI("Dots", panel.transform, 0, -450).transform;
        for (int i = 0; i < view.mPageCount; i++)
        {
            // Dots are centred on the panel: with 4 pages they sit at x = -80, -40, 0 and 40.
            Transform dot = UI("dot" + (i + 1), view.mDotsRootObj, (i - view.mPageCount / 2f) * 40).transform;
            Img("dotSmall", dot);
            // Each dot holds a small image and an inactive big image, so at start only the small
            // one shows.
            Img("dotBig", dot, null, 0, 0, false);
        }
        view.leftBtn = Btn("leftBtn", panel.transform, -320, 0);
        view.rightBtn = Btn("rightBtn", panel.transform, 320, 0);
        return panel;
    }

    /// <summary>The page prefab: 15 level slots whose root is the tier panel.</summary>
    static GameObject LevelPage(GameObject panel)
    {
        // Built through Asset, so the page is a prefab object rather than part of the scene.
        return Asset(() =>
        {
            GameObject page = UI("ItemPrefab", null);
            ((RectTransform)page.transform).sizeDelta = new Vector2(600, 800);
            page.AddComponent<LoopListViewItem2>();
            page.AddComponent<ListItem14>();
            for (int i = 0; i < 15; i++)
            {
                // Slots form three columns and five rows: x = -200 + (i % 3)·200 and y = 300 - (i
                // / 3)·150. Level8 (i = 7), for example, sits at (0, 0). Every slot starts with
                // the locked sprite.
                Image bg = Img("Level" + (i + 1), page.transform, "level_locked", -200 + (i % 3) * 200, 300 - (i / 3) * 150);
                bg.gameObject.AddComponent<Button>();
                LevelItem item = bg.gameObject.AddComponent<LevelItem>();
                item.bg = bg;
                item.root = panel;
                item.mRootObj = bg.gameObject;
                item.txt = Txt("txt", bg.transform);
                item.lockedImage = Img("lockedImage", bg.transform);
                item.star = Img("star", bg.transform, null, 0, -50);
                item.unlockSprite = Spr("level_cleared");
                item.NowSprite = Spr("level_current");
                item.lockedSprite = Spr("level_locked");
            }
            return page;
        });
    }

    // ---- prefabs ----

    static GameObject Asset(Func<GameObject> make)
    {
        // The builder assigns g inside the closure, so the object that make creates is the one
        // returned.
        GameObject g = null;
        // Runtime.Build is called with true as its second argument.
        Runtime.Build(() => g = make(), true);
        return g;
    }

    /// <summary>
    /// 13 names UIAtlas_0 to UIAtlas_12, then puz_piece_a77 to puz_piece_a136 (60 names), then
    /// puz_piece_a62_1.
    /// </summary>
    static readonly string[] atlasNames = Enumerable.Range(0, 13).Select(i => "UIAtlas_" + i)
        .Concat(Enumerable.Range(77, 60).Select(i => "puz_piece_a" + i)).Append("puz_piece_a62_1").ToArray();

    static void RegisterPrefabs()
    {
        // Every atlas sprite is registered together under the single path "UIAtlas".
        Resources.RegisterAll("UIAtlas", atlasNames.Select(n => (UnityEngine.Object)Spr(n)).ToArray());
        Resources.Register("Prefabs/DragEffect", Asset(() => { GameObject g = UI("DragEffect", null); g.AddComponent<ParticleSystem>(); return g; }));
        foreach (string line in new[] { "blockhorizonal", "blockvertical" })
            Resources.Register("Prefabs/" + line, Asset(() => { Image i = Img(line, null); i.tag = "BlockOutline"; return i.gameObject; }));
        Resources.Register("Five-star praise", Asset(() =>
        {
            GameObject g = UI("Five-star praise", null);
            FiveStarPraise f = g.AddComponent<FiveStarPraise>();
            Transform bg = Img("DialogBg", g.transform).transform;
            bg.localScale = Vector3.zero;
            f.GooglePlayBtn = Btn("GooglePlayBtn", bg, -100, -100);
            f.CancelBtn = Btn("CancelBtn", bg, 100, -100);
            return g;
        }));
        Resources.Register("SelfAd", Asset(() =>
        {
            GameObject g = UI("SelfAd", null);
            Transform bg = Img("DialogBg", g.transform).transform;
            bg.localScale = Vector3.zero;
            // The close button's persistent listener destroys the SelfAd root object, not just the
            // dialog.
            Btn("closeBtn", bg, 250, 250).onClick.AddPersistentListener(g, UnityEngine.Object.Destroy);
            return g;
        }));
        Resources.Register("ToManyRequest", Asset(() =>
        {
            Image toast = Img("ToManyRequest", null);
            // The toast's TooManyRequestMove gets the message text that sits inside the toast.
            toast.gameObject.AddComponent<TooManyRequestMove>().message = Txt("message", toast.transform);
            return toast.gameObject;
        }));
    }

    // ---- Main ----

    static void BuildMain()
    {
        Transform canvas = Canvas();
        MainGameControl game = canvas.gameObject.AddComponent<MainGameControl>();
        MainSceneAnimation anim = canvas.gameObject.AddComponent<MainSceneAnimation>();
        // The camera is a separate root object outside the canvas.
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<GameCamera>();

        anim.top = Img("top", canvas, null, 0, 700).gameObject;
        anim.coin = Img("coin", anim.top.transform, null, -150, 100).gameObject;
        game.coinsCount = Txt("coinsCount", anim.coin.transform);
        anim.star = Img("star", anim.top.transform, null, 150, 100).gameObject;
        game.starCount = Txt("starCount", anim.star.transform);
        game.NowLevel = Txt("NowLevel", anim.top.transform, "", 0, -60);

        GameObject mapParent = UI("MapRoot", canvas, 0, 200);
        game.MapAnimation = Anim(mapParent, "MapShake");
        // The MapShake clip gets an event at time 1 named "MapShakeOver". MapAnimationEvent is
        // added to the same object.
        game.MapAnimation.clips[0].events.Add((1f, "MapShakeOver"));
        mapParent.AddComponent<MapAnimationEvent>();
        GameObject map = UI("Map", mapParent.transform);
        game.gameMap = map.AddComponent<GameMap>();
        // Board cells are tagged "Sprite". Program.Drag finds the board through "Map" and this
        // tag.
        game.gameMap.BigMap = Asset(() =>
        {
            Image cell = Img("Cell", null, "UIAtlas_12");
            cell.tag = "Sprite";
            cell.gameObject.AddComponent<SpriteClass>();
            cell.gameObject.AddComponent<SpriteDiffusion>();
            return cell.gameObject;
        });
        game.gameMap.HorizontalLine = Asset(() => Img("HorizontalLine", null).gameObject);
        game.gameMap.VerticalLine = Asset(() => Img("VerticalLine", null).gameObject);
        game.gameMap.MapOutLine = UI("MapOutLine", mapParent.transform);
        GameObject tips = UI("MapTips", mapParent.transform);
        game.mapTips = tips.AddComponent<MapTips>();
        // Hint cells use the same atlas sprite as board cells but carry SpriteTipsClass and a
        // CanvasGroup.
        game.mapTips.BigMap = Asset(() =>
        {
            Image cell = Img("TipCell", null, "UIAtlas_12");
            cell.gameObject.AddComponent<SpriteTipsClass>();
            cell.gameObject.AddComponent<CanvasGroup>();
            return cell.gameObject;
        });

        GameObject middle = UI("Middle", canvas, 0, -330);
        game.middle = middle;
        game.drawBlock = middle.AddComponent<DrawBlockComponent>();
        game.drawBlock.multipleBlocksLayout = middle.AddComponent<MultipleBlocksLayout>();
        game.drawBlock.component = Asset(() =>
        {
            Image piece = Img("DragBlockComponent", null, "piece_bg");
            piece.gameObject.AddComponent<DragSprite>();
            return piece.gameObject;
        });
        game.drawBlock.blockCell = Asset(() =>
        {
            Image cell = Img("BlockCell", null, "UIAtlas_12");
            cell.gameObject.AddComponent<SpriteClass>();
            cell.gameObject.AddComponent<DetectCellMap>();
            return cell.gameObject;
        });
        // The shadow uses the very same prefab object as blockCell.
        game.drawBlock.cellShadow = game.drawBlock.blockCell;

        anim.bottom = UI("bottom", canvas, 0, -600).gameObject;
        Transform bottom = anim.bottom.transform;
        // The four bottom buttons sit at x = -270, -90, 90 and 270. Each is also stored on
        // MainSceneAnimation.
        game.settingBtn = Btn("settingBtn", bottom, -270, 0);
        anim.setting = game.settingBtn.gameObject;
        game.BackBtn = Btn("BackBtn", bottom, -90, 0);
        anim.back = game.BackBtn.gameObject;
        game.RestartBtn = Btn("RestartBtn", bottom, 90, 0);
        anim.restart = game.RestartBtn.gameObject;
        game.GetTipsBtn = Btn("GetTipsBtn", bottom, 270, 0);
        anim.tips = game.GetTipsBtn.gameObject;
        game.tipsCount = Txt("tipsCount", game.GetTipsBtn.transform);
        game.LightAnimation = Anim(game.GetTipsBtn.gameObject, "Hint");

        GameObject particles = UI("Particles", canvas);
        game.paticle = particles.AddComponent<ParticleTest>();
        UI("Fireworks", particles.transform).AddComponent<ParticleSystem>();

        game.GameOverPanel = GameOverPanel(canvas);
        game.DailyTaskGameOver = DailyGameOverPanel(canvas);
        game.Shop = ShopPanel(canvas).gameObject;
        game.SettingsBg = Settings(canvas).SettingsBG;
        game.moreGame = MoreGames(canvas);
        // dialogBg is the "DialogBg" background built inside the MoreGames panel, found by name.
        game.dialogBg = game.moreGame.transform.Find("DialogBg").gameObject;
        game.ExitDialog = ExitDialog(canvas, game.moreGame);
        WatchAdTipInfo(canvas);
    }

    static Animation Clip(Transform parent, string name, string clip, bool button = false)
    {
        // Creates an Image, optionally a Button on it, and an Animation holding one clip.
        Image i = Img(name, parent);
        if (button) i.gameObject.AddComponent<Button>();
        return Anim(i.gameObject, clip);
    }

    static GameObject GameOverPanel(Transform canvas)
    {
        // FinishPanel returns the BG, so the panel root is its parent.
        Transform b = FinishPanel(canvas, "GameOverPanel");
        GameObject panel = b.parent.gameObject;
        GameOver over = panel.AddComponent<GameOver>();
        // Every animated part comes from Clip, which puts an Image and its clip on one object.
        over.ThreeBannersAnima = Clip(b, "ThreeBanners", "GameOverStar");
        over.threeStar = UI("threeStar", b, 0, 150);
        StarAniam stars = over.threeStar.AddComponent<StarAniam>();
        stars.child = new[] { Clip(over.threeStar.transform, "Sha1", "Sha"), Clip(over.threeStar.transform, "Sha2", "Sha"), Clip(over.threeStar.transform, "Sha3", "Sha") };
        (over.firstStarAnima, over.secondStarAnima, over.thridStarAnima) = Stars(b, "firstStarAnima", "secondStarAnima", "thridStarAnima");
        over.reachProgress = Txt("reachProgress", b, "", 0, 60);
        Anim(over.reachProgress.gameObject, "GameOverStar");
        over.bonusImage = Clip(b, "bonusImage", "GameOverStar");
        over.ShowText = Txt("ShowText", over.bonusImage.transform);
        over.coinReward = Txt("coinReward", over.bonusImage.transform, "", 0, -40);
        // These two are hidden only after their children exist, so the children are built under an
        // inactive parent.
        over.reachProgress.gameObject.SetActive(false);
        over.bonusImage.gameObject.SetActive(false);
        over.tipsAnima = Clip(b, "tipsAnima", "GameOverAD");
        // Clip adds "GameOverAD" and Anim then adds "AdAniam" to the same Animation, so one
        // component holds both clips.
        over.WatchAdAnima = Anim(Clip(b, "WatchAdAnima", "GameOverAD", true).gameObject, "AdAniam");
        over.CoverImage = Img("CoverImage", b, null, -200, -700);
        over.nextImage = Img("nextImage", b, null, 0, -700);
        over.restarImage = Img("restarImage", b, null, 200, -700);
        // The three finish images get plain Buttons, with no listener wired here.
        foreach (Image i in new[] { over.CoverImage, over.nextImage, over.restarImage }) i.gameObject.AddComponent<Button>();
        over.FaceBook = Img("FaceBook", b, null, 0, -900);
        FaceBookButtonImage fb = over.FaceBook.gameObject.AddComponent<FaceBookButtonImage>();
        fb.coin = Img("coin", over.FaceBook.transform).gameObject;
        fb.tips = Img("tips", over.FaceBook.transform).gameObject;
        // The reward popup is parented to the panel root, not to BG, so it does not scale with BG.
        over.AdRewardImage = RewardPopup(panel.transform);
        return panel;
    }

    /// <summary>An inactive finish panel and its background "BG", hidden until the panel scales and fades it in.</summary>
    static Transform FinishPanel(Transform canvas, string name)
    {
        // The panel starts inactive, and BG is both zero-scaled and fully transparent.
        Image bg = Img("BG", UI(name, canvas, 0, 0, false).transform);
        bg.transform.localScale = Vector3.zero;
        bg.color = new Color(1, 1, 1, 0);
        return bg.transform;
    }

    /// <summary>Three hidden stars, large and clear until the panel's animation brings them in.</summary>
    static (Image, Image, Image) Stars(Transform parent, params string[] names)
    {
        // Three inactive stars at x = -200, 0 and 200, at y = 300.
        Image[] stars = names.Select((n, i) => Img(n, parent, null, -200 + i * 200, 300, false)).ToArray();
        foreach (Image star in stars)
        {
            // Each star starts three times its size and fully transparent.
            star.transform.localScale = new Vector3(3, 3, 3);
            star.color = new Color(1, 1, 1, 0);
        }
        return (stars[0], stars[1], stars[2]);
    }

    static Image RewardPopup(Transform parent)
    {
        Image popup = Img("AdRewardImage", parent, null, 0, 0, false);
        // The popup starts inactive, and its RewardUI child starts at zero scale.
        Img("RewardUI", popup.transform).transform.localScale = Vector3.zero;
        return popup;
    }

    static GameObject DailyGameOverPanel(Transform canvas)
    {
        Transform b = FinishPanel(canvas, "DailyTaskGameOver");
        GameObject panel = b.parent.gameObject;
        GameOverDailyTask over = panel.AddComponent<GameOverDailyTask>();
        // Here the BG itself is stored on the component, unlike GameOverPanel.
        over.DailyTaskBg = b.gameObject;
        over.threeStar = Clip(b, "threeStar", "GameOverStar");
        (over.firstStar, over.secondStar, over.thridStar) = Stars(b, "firstStar", "secondStar", "thridStar");
        over.coinAdd = Clip(b, "coinAdd", "GameOverStar");
        over.Count = Txt("Count", over.coinAdd.transform);
        over.tipsAnima = Clip(b, "tipsAnima", "GameOverAD");
        over.WatchAdAnima = Anim(Clip(b, "WatchAdAnima", "GameOverAD", true).gameObject, "AdAniam");
        over.closeInit = Img("closeInit", b, null, 0, -700).gameObject;
        // The close button is a child of closeInit, which sits at y = -700.
        over.close = Btn("close", over.closeInit.transform).gameObject;
        over.facebook = Btn("facebook", b, 0, -900);
        over.AdRewardImage = RewardPopup(panel.transform);
        return panel;
    }

    // ---- DailyTask ----

    static readonly int[] taskStars = { 1, 10, 20, 30 };

    static void BuildDailyTask()
    {
        Transform canvas = Canvas();
        TaskSettings ts = canvas.gameObject.AddComponent<TaskSettings>();
        DailyTaskAnimation anim = canvas.gameObject.AddComponent<DailyTaskAnimation>();
        // The Pos objects are empty markers that give DailyTaskAnimation target positions.
        anim.TopBgPos = UI("TopBgPos", canvas, 0, 560);
        anim.CoinAnimaPos = UI("CoinAnimaPos", canvas, -150, 660);
        anim.StarAnimaPos = UI("StarAnimaPos", canvas, 150, 660);
        anim.TopBg = Img("TopBg", canvas, null, 0, 700).gameObject;
        anim.CoinAnima = Img("CoinAnima", anim.TopBg.transform, null, -150, 200).gameObject;
        ts.Coins = Txt("Coins", anim.CoinAnima.transform);
        anim.StarAnima = Img("StarAnima", anim.TopBg.transform, null, 150, 200).gameObject;
        ts.Star = Txt("Star", anim.StarAnima.transform);

        for (int i = 0; i < 4; i++)
        {
            // Task rows sit at y = 300, 100, -100 and -300, named after their tiers, for example
            // "HardTask".
            GameObject item = Img(tiers[i] + "Task", canvas, null, 0, 300 - i * 200).gameObject;
            TaskItem task = item.AddComponent<TaskItem>();
            // The level type is cast from the row index, the same order LevelSelect uses for its
            // tier panels.
            task.type = (LevelType)i;
            task.payStar = taskStars[i];
            task.startSprite = Spr("task_start");
            task.graySprite = Spr("task_gray");
            task.startGame = Btn("startGame", item.transform, 200, 0);
            task.countDown = Txt("countDown", task.startGame.transform);
            task.lockImg = Img("lockImg", item.transform, null, -200, 0);
        }

        // Further empty markers give the bottom bar, settings, back and watch-ad positions.
        anim.bottomInit = UI("bottomInit", canvas, 0, -560);
        anim.settingsInit = UI("settingsInit", canvas, -250, -560);
        anim.backInit = UI("backInit", canvas, 250, -560);
        anim.watchAdPos = UI("watchAdPos", canvas, 300, -420);
        anim.bottom = UI("bottom", canvas, 0, -700);
        (ts.SettingBtn, ts.CloseBtn, ts.WatchAdBtn, ts.AdRewardImage, ts.RewardCoin) = BottomBar(canvas, anim.bottom.transform, -420);
        anim.setting = ts.SettingBtn.gameObject;
        anim.back = ts.CloseBtn.gameObject;
        anim.watchAd = ts.WatchAdBtn.gameObject;

        // As in the other scenes, MoreGames is built before ExitDialog, because the exit confirm
        // calls into it.
        ts.SettingBg = Settings(canvas).SettingsBG;
        ts.moreGame = MoreGames(canvas);
        ts.ExitDialog = ExitDialog(canvas, ts.moreGame);
    }
}
