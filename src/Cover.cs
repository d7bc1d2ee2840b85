/*
 * Runs the title menu. Start opens an analytics session, requests a banner, gives each menu button
 * a click action plus a pointer-down sound, initializes ProfileManager, and starts the intro
 * tweens and button animations. Update pulses the title logo every frame and routes the Escape
 * key: it closes the first open panel among shop, settings and theme, or else shows the more-game
 * or exit dialog. Scene changes first store the target name in Loading.LoadScene and then load the
 * scene named "Loading".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Cover : MonoBehaviour {
    public static int score = 0;

    public GameObject ExitDialog;

    GameObject dialogBg;

    public GameObject moreGame;

    /// <summary>
    /// Each of these backgrounds sits under its panel. Opening a panel activates the parent and
    /// tweens the background, and Update reads the parent's activeSelf to decide what Escape
    /// closes.
    /// </summary>
    public Transform shopBG;

    public Transform settingsBG;

    public Transform themeBg;

    public GameObject Logo;
    public GameObject title;
    public GameObject bottom;

    public Animation PlayAnimation;

    public GameObject style;

    public GameObject shop;

    public GameObject more;

    public Image titleLogo;

    public AnimationCurve animaCurve;

    float scoreView;

    public Button PlayBtn;
    public Button SettingsBtn;
    public Button StyleBtn;
    public Button ShopBtn;
    public Button MoreGameBtn;
    public Button DailyQuest;

    /// <summary>
    /// Start replaces this with the component on the object named "GAv3", so any value set in the
    /// Inspector is overwritten.
    /// </summary>
    public GoogleAnalyticsV3 googleAnaltyics;

	// Use this for initialization
	void Start () {
        // The scene needs an object named "GAv3" that carries this component; if Find returns
        // null, GetComponent throws and the rest of Start is skipped.
        googleAnaltyics = GameObject.Find ("GAv3").GetComponent<GoogleAnalyticsV3> ();
        googleAnaltyics.StartSession ();
        googleAnaltyics.LogEvent (new EventHitBuilder ().SetEventCategory (Application.identifier).SetEventAction ("Mobile").SetEventLabel (Screen.currentResolution.ToString ()));

        HSAD.instance.RequestBanner ();
        dialogBg = moreGame.transform.Find ("DialogBg").gameObject;

        // onClick fires when the button is released and onDown when it is pressed, so each sound
        // plays before its action; the Play button has its own start sound.
        PlayBtn.onClick.AddListener (StartGame);
        EventTriggerListener.Get (PlayBtn.gameObject).onDown += OnPlayButtonPointerDown;

        SettingsBtn.onClick.AddListener (GameSettings);
        EventTriggerListener.Get (SettingsBtn.gameObject).onDown += OnButtonPointerDown;

        StyleBtn.onClick.AddListener (ChangeStyle);
        EventTriggerListener.Get (StyleBtn.gameObject).onDown += OnButtonPointerDown;

        ShopBtn.onClick.AddListener (GoShop);
        EventTriggerListener.Get (ShopBtn.gameObject).onDown += OnButtonPointerDown;

        MoreGameBtn.onClick.AddListener (MoreGame);
        EventTriggerListener.Get (MoreGameBtn.gameObject).onDown += OnButtonPointerDown;

        DailyQuest.onClick.AddListener (GotoDailyTask);
        EventTriggerListener.Get (DailyQuest.gameObject).onDown += OnButtonPointerDown;

        // This must run before anything reads ProfileManager.userProfile, such as GotoDailyTask on
        // a later click.
        ProfileManager.Initialize();

        MoveLogoAndTitle();
        
         
        MoveBottom();
        PlayAnimation.Play("ButtonAppeared");
        PlayAnimation.PlayQueued ("ButtonLoop");

        if(WetherDailyTaskIsOk())
        {
            // The yoyo loops fade the alpha to 0 and back, one second per leg, so 9999 loops make
            // the button blink for about 2.8 hours.
            DailyQuest.transform.GetComponent<CanvasGroup>().DOFade(0f, 1f).SetLoops(9999, LoopType.Yoyo);
        }

        Application.targetFrameRate = 50;
    }
    
    // Update is called once per frame
    void Update () {
        // One curve value drives both x and y, so the logo scales uniformly over time while z
        // stays 1.
        titleLogo.transform.localScale = new Vector3 (animaCurve.Evaluate (Time.time),
                                                      animaCurve.Evaluate (Time.time), 
                                                      1.0f);

        // Escape handles one layer per press, in the order shop, settings, theme; if shop and
        // settings are both open, the first press closes only the shop.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(shopBG.parent.gameObject.activeSelf)
            {
                SoundController.Sound.ButtonClick ();
                shopBG.parent.GetComponent<Shop> ().Close ();
            }
            else if(settingsBG.parent.gameObject.activeSelf)
            {
                SoundController.Sound.ButtonClick ();
                settingsBG.parent.GetComponent<GameSettings> ().Closed ();
            }
            else if(themeBg.parent.gameObject.activeSelf)
            {
                SoundController.Sound.ButtonClick ();
                themeBg.parent.GetComponent<ThemeSettings> ().Closed ();
            }
            else
            {
                SoundController.Sound.ButtonClick ();
                
                // When no panel is open, IsAdPicExist decides between the more-game dialog and the
                // exit dialog, and each grows its "DialogBg" over 0.3 seconds.
                if (HSJsonManager.instance.IsAdPicExist ()) {
                    moreGame.SetActive (true);
                    dialogBg.transform.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
                } else {
                    
                    ExitDialog.SetActive (true);
                    ExitDialog.transform.Find ("DialogBg").transform.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
                }
            }
        }
	}

    void StartGame()
    {
        Loading.LoadScene = "LevelSelect";
        SceneManager.LoadScene("Loading");
    }

    public void ChangeStyle()
    {
        // StyleBtn is wired to this method, yet it calls ShowAchievements on
        // HSGooglePlayServices.instance and opens no theme panel.
        HSGooglePlayServices.instance.ShowAchievements ();
    }

    public void GoShop()
    {
        shopBG.parent.gameObject.SetActive (true);
        shopBG.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
    }

    public void GameSettings()
    {
        settingsBG.parent.gameObject.SetActive (true);
        settingsBG.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack);
    }

    public void GotoDailyTask()
    {
        // While FirstGuide is 0, the click does nothing beyond the pointer-down sound.
        if (ProfileManager.userProfile.FirstGuide != 0) {
            Loading.LoadScene = "DailyTask";
            SceneManager.LoadScene ("Loading");
        }
        
    }

    public void MoreGame()
    {
        if (HSJsonManager.instance.adNameList != null) {

            if (HSJsonManager.instance.NotInstalledIDs.Count > 0) {
                if (HSJsonManager.instance.AdNowIndex <= HSJsonManager.instance.NotInstalledIDs.Count) {
                    // Each NotInstalledIDs entry is a position in targetUrlList, so AdNowIndex
                    // reaches a store URL through two lookups.
                    int NotInstallIDIndex = HSJsonManager.instance.NotInstalledIDs [HSJsonManager.instance.AdNowIndex];
                    string TargetUrl = HSJsonManager.instance.targetUrlList [NotInstallIDIndex];
                    googleAnaltyics.LogEvent (new EventHitBuilder ().SetEventCategory (Application.identifier).SetEventAction ("getItOnGooglePlay").SetEventLabel (TargetUrl));
                    
                    ForceOpenGooglePlayStore (TargetUrl);
                    // The index rotates through the list: with three entries it runs 0, 1, 2 and
                    // then resets to 0.
                    HSJsonManager.instance.AdNowIndex++;
                    if (HSJsonManager.instance.AdNowIndex == HSJsonManager.instance.NotInstalledIDs.Count) {
                        HSJsonManager.instance.AdNowIndex = 0;
                    }
                }
            } else {
                Application.OpenURL ("http://games.example");
            }
        }
    }

    /// <summary>
    /// Calls the static Java method getItOnGooglePlay on UnityPlayer's current activity with the
    /// URL, and falls back to Application.OpenURL when that call returns false.
    /// </summary>
    private void ForceOpenGooglePlayStore(string adURL)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        bool result = currentActivity.CallStatic<bool>("getItOnGooglePlay", currentActivity, adURL);
        if (false == result) {
            Application.OpenURL(adURL);
        }
    }

    public void OnPlayButtonPointerDown(GameObject go)
    {
        SoundController.Sound.StartButtonClick ();
    }

    void OnButtonPointerDown(GameObject go)
    {
        SoundController.Sound.ButtonClick ();
    }

    /// <summary>
    /// Returns true when none of the four keys exist, or when the first key present, in the order
    /// Easy, Normal, Hard, Challenge, holds a time not after now; once an earlier key is found,
    /// later keys are ignored.
    /// </summary>
    bool WetherDailyTaskIsOk()
    {
        bool isOk = false;

        if(!PlayerPrefs.HasKey("EasytargetTime") && !PlayerPrefs.HasKey("NormaltargetTime") && !PlayerPrefs.HasKey("HardtargetTime") && !PlayerPrefs.HasKey("ChallengetargetTime"))
        {
            isOk = true;
        }
        else if(PlayerPrefs.HasKey("EasytargetTime"))
        {
            DateTime temp = DateTime.Parse(PlayerPrefs.GetString("EasytargetTime"));
            TimeSpan ts = temp - DateTime.Now;
            // The cast truncates toward zero: a time 30 seconds past gives -30 and true, 600
            // seconds ahead gives false, and 0.4 seconds ahead gives 0 and true.
            int time = (int)ts.TotalSeconds;
            if(time <= 0)
            {
                isOk = true;
            }
        }
        else if(PlayerPrefs.HasKey("NormaltargetTime"))
        {
            DateTime temp = DateTime.Parse(PlayerPrefs.GetString("NormaltargetTime"));
            TimeSpan ts = temp - DateTime.Now;
            int time = (int)ts.TotalSeconds;
            if(time <= 0)
            {
                isOk = true;
            }
        }
        else if(PlayerPrefs.HasKey("HardtargetTime"))
        {
            DateTime temp = DateTime.Parse(PlayerPrefs.GetString("HardtargetTime"));
            TimeSpan ts = temp - DateTime.Now;
            int time = (int)ts.TotalSeconds;
            if(time <= 0)
            {
                isOk = true;
            }
        }
        else if(PlayerPrefs.HasKey("ChallengetargetTime"))
        {
            DateTime temp = DateTime.Parse(PlayerPrefs.GetString("ChallengetargetTime"));
            TimeSpan ts = temp - DateTime.Now;
            int time = (int)ts.TotalSeconds;
            if(time <= 0)
            {
                isOk = true;
            }
        }
        return isOk;
    }

    /// <summary>
    /// After a 0.5 second delay, the title slides to local y 100 over 0.5 seconds and the logo
    /// slides to y 270 over 0.65 seconds.
    /// </summary>
    void MoveLogoAndTitle() {
        DOVirtual.DelayedCall(0.5f, () => {
            title.transform.DOLocalMoveY(100f, 0.5f);
            Logo.transform.DOLocalMoveY(270.0f, 0.65f);
        });
    }

    /// <summary>
    /// The bottom bar reaches y 0 about 1.0 second after Start; then the four buttons, with
    /// durations of 0.2 to 0.5 seconds, settle in turn between 1.2 and 1.5 seconds.
    /// </summary>
    void MoveBottom() {
        DOVirtual.DelayedCall(0.5f, () => {
            bottom.transform.DOLocalMoveY(0f, 0.5f).OnComplete(()=>{
                SettingsBtn.transform.DOLocalMoveY(40.0f, 0.2f);
                style.transform.DOLocalMoveY(14.5f, 0.3f);
                shop.transform.DOLocalMoveY(14.5f, 0.4f);
                more.transform.DOLocalMoveY(40.0f, 0.5f);
            });
        });
    }
}
