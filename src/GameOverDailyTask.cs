/*
 * Runs the end-of-level daily-task reward panel. When the panel is enabled it shows the base coin
 * reward for the selected level type. GameOverTweenEvent plays the star animation and then slides
 * in the close button. Watching a rewarded ad ends in ShowWatchAdCompleted, which sets
 * isNumberJump so that Update counts the displayed total up from scoreView to score; GetJumpValue
 * must set both of those first. Closing the panel saves a two-hour cooldown for the level type and
 * goes back to the daily task scene through the Loading scene.
 */
using System;
using ArabicSupport;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverDailyTask : MonoBehaviour
{
    private DateTime oldTime; //保存上次度过的时间

    public static GameOverDailyTask instance = null;
    public Text Count;
    public GameObject DailyTaskBg;
    public Animation threeStar;
    public Animation coinAdd;
    public Image AdRewardImage;
    public GameObject closeInit;
    public GameObject close;
    private Vector3 closePos;
    public Animation tipsAnima;
    public Animation WatchAdAnima;
    public Image firstStar;
    public Image secondStar;
    public Image thridStar;
    public bool isNumberJump = false;
    public static int score;
    private float scoreView;
    private Button WatchAdButton;
    private Button CloseBtn;
    public Button facebook;

    void Start()
    {
        // The static instance is only set here, so it stays null until the panel has run Start
        // once.
        instance = this;
        WatchAdButton = WatchAdAnima.GetComponent<Button>();
        CloseBtn = close.GetComponent<Button>();
        closePos = closeInit.transform.localPosition;
        Debug.Log("closePos:" + closePos);
     
        WatchAdButton.onClick.AddListener(WatchAd);
        // Pointer-down plays the click sound separately from the onClick actions, so the sound
        // plays on press rather than on release.
        EventTriggerListener.Get(WatchAdButton.gameObject).onDown += OnButtonClick;
        CloseBtn.onClick.AddListener(Closed);
        EventTriggerListener.Get(close).onDown += OnButtonClick;
                
    }
    void Update()
    {
        if (isNumberJump)
        {
            NumberJumpAfterWatchAd();
        }
    }
    /// <summary>
    /// 按钮点击音效
    /// </summary>
    private void OnButtonClick(GameObject go)
    {
        SoundController.Sound.ButtonClick();
    }
    public void Closed()
    {     
       
        MainGameControl mainGame = GameObject.Find("Canvas").GetComponent<MainGameControl>();    
        LevelType levelType = mainGame.selectLevelType;
        SetTargetTime(levelType);
        gameObject.SetActive(false);
        // This puts the background back at its off-screen start, ready for the next time the panel
        // is shown.
        DailyTaskBg.transform.localPosition = new Vector3(444, 0, 0);
        // The Loading scene reads this static field to decide which scene it loads next.
        Loading.LoadScene = "DailyTask";       
        SceneManager.LoadScene("Loading");
    }

    /// <summary>
    /// 保存活动完成时间
    /// </summary>
    /// <param name="levelType"></param>
    public void SetTargetTime(LevelType levelType)
    {
        oldTime = System.DateTime.Now;
        // The cooldown ends two hours from now and is stored as a culture-formatted string under a
        // key for each level type. Level types not listed write nothing.
        System.DateTime setTime = oldTime.AddHours(2);


        switch (levelType)
        {
            case LevelType.Easy:
                PlayerPrefs.SetString("EasytargetTime", setTime.ToString());
                break;
            case LevelType.Normal:
                PlayerPrefs.SetString("NormaltargetTime", setTime.ToString());
                break;
            case LevelType.Hard:
                PlayerPrefs.SetString("HardtargetTime", setTime.ToString());
                break;
            case LevelType.Challenge:
                PlayerPrefs.SetString("ChallengetargetTime", setTime.ToString());
                break;
        }
    }

    /// <summary>
    /// 获取数字跳动的结束值
    /// </summary>
    public void GetJumpValue()
    {
        MainGameControl mainGame = GameObject.Find("Canvas").GetComponent<MainGameControl>();
        LevelType levelType = mainGame.selectLevelType;
        switch (levelType)
        {
            case LevelType.Easy:
                scoreView = 50;
                break;
            case LevelType.Normal:
                scoreView = 100;
                break;
            case LevelType.Hard:
                scoreView = 150;
                break;
            case LevelType.Challenge:
                scoreView = 200;
                break;
        }
        // Example: Normal with RandomCoin 30 gives score 100 + 30 + 100 = 230, while scoreView
        // starts the count-up at 100.
        score = 100 + ProfileManager.userProfile.RandomCoin + (int)scoreView;
    }

    /// <summary>
    /// This runs on each activation and resets the label to the base reward only. scoreView is left
    /// unchanged.
    /// </summary>
    private void OnEnable()
    {
        MainGameControl mainGame = GameObject.Find("Canvas").GetComponent<MainGameControl>();
        LevelType levelType = mainGame.selectLevelType;
        switch (levelType)
        {
            case LevelType.Easy:
                Count.text = 50.ToString();
                break;
            case LevelType.Normal:
                Count.text = 100.ToString();
                break;
            case LevelType.Hard:
                Count.text = 150.ToString();
                break;
            case LevelType.Challenge:
                Count.text = 200.ToString();
                break;
        }
    }
    /// <summary>
    /// 观看广告后数字增量跳动
    /// </summary>
    public void NumberJumpAfterWatchAd()
    {
        if (scoreView < score)
        {
            // Each frame adds half of score per second, so counting from 0 would take about two
            // seconds. With score 230 and a start of 100, it takes about 1.1 seconds.
            scoreView += Time.deltaTime * score / 2;
        }
        else
        {
            // When the value passes score, it is clamped so the final label shows score exactly,
            // and the per-frame updates stop.
            scoreView = score;
            isNumberJump = false;
        }
        Count.text = FormatString((int)scoreView);
    }

    /// <summary>
    /// 数字格式化逗号显示
    /// </summary>
    /// <param name="numb"></param>
    public string FormatString(int numb)
    {
        string str = string.Empty + numb;
        string strTmp = string.Empty;
        int count = 0;
        // This walks the digits from right to left and adds a comma after every third digit,
        // except after the leftmost one.
        for (int i = str.Length - 1; i >= 0; --i)
        {
            count++;
            if (count % 3 == 0 && count != str.Length)
            {
                strTmp += str[i] + ",";
            }
            else
            {
                strTmp = strTmp + str[i];
            }
        }
        string formatStr = string.Empty;
        // strTmp holds the digits in reverse, so they are reversed again here. Example: 1234567
        // builds "765,432,1", which becomes "1,234,567".
        for (int i = strTmp.Length - 1; i >= 0; --i)
        {
            formatStr += strTmp[i];
        }
        return formatStr;
    }

    public void GameOverTweenEvent()
    {

        PlayAnima();
        // The two-second delay lets the star sequence and the ad prompts, which start at 1.5 s,
        // begin before the close button appears.
        DOVirtual.DelayedCall(2, () =>
        {
            MoveAnima();
        });
    }
    private void MoveAnima()
    {
        // The interstitial ad only shows after the close button has finished sliding into view.
        close.transform.DOLocalMoveY(-213f, 0.3f).OnComplete(() => { HSAD.instance.ShowInterstitialad(); });
    }
    private void PlayAnima()
    {
        threeStar.Play("GameOverStar");

        DOVirtual.DelayedCall(0.4f, () =>
        {
            SoundController.Sound.BannerAppear();
            firstStar.gameObject.SetActive(true);
            firstStar.transform.DOScale(1, 0.3f).SetEase(Ease.InCubic);
            // Each star grows, moves to its slot and fades in over 0.3 s. Its sound plays when the
            // move finishes.
            firstStar.transform.DOLocalMove(new Vector3(-81.5f, 160, 0), 0.3f).SetEase(Ease.InCubic).OnComplete(() => { SoundController.Sound.FirstStar(); });
            firstStar.DOFade(1, 0.3f);

        });
        DOVirtual.DelayedCall(0.8f, () =>
        {
            secondStar.gameObject.SetActive(true);
            secondStar.transform.DOScale(1, 0.3f).SetEase(Ease.InCubic);
            secondStar.transform.DOLocalMove(new Vector3(0, 176, 0), 0.3f).SetEase(Ease.InCubic).OnComplete(() => { SoundController.Sound.ScendStar(); });
            secondStar.DOFade(1, 0.3f);
        });
        DOVirtual.DelayedCall(1.2f, () =>
        {
            thridStar.gameObject.SetActive(true);
            thridStar.transform.DOScale(1, 0.3f).SetEase(Ease.InCubic);
            thridStar.transform.DOLocalMove(new Vector3(81.5f, 160, 0), 0.3f).SetEase(Ease.InCubic).OnComplete(() => { SoundController.Sound.ThridStar(); });
            thridStar.DOFade(1, 0.3f);
        }).OnComplete(() => { coinAdd.Play("GameOverStar"); });


        DOVirtual.DelayedCall(1.5f, () =>
        {
            tipsAnima.Play("GameOverAD");
            WatchAdAnima.Play("GameOverAD");
           // The queued clip starts after "GameOverAD" finishes on the same Animation.
           WatchAdAnima.PlayQueued("AdAniam");
        });
    }


    /// <summary>
    /// 观看广告
    /// </summary>
    public void WatchAd()
    {
        if (HSAD.instance.IsRewardAdAvailable())
        {
            // The argument 5 is passed through to the ad service unchanged.
            HSAD.instance.ShowHSRewardAd(5);
        }
        else
        {
            HSAD.instance.TooManyRequestToast();
        }
    }
    /// <summary>
    /// 观看广告或者分享广告后的回调
    /// </summary>
    public void ShowWatchAdCompleted()
    {
        int value = 100 + ProfileManager.userProfile.RandomCoin;
        // The label first shows only the ad bonus. The count-up from scoreView starts after the
        // reward popup closes.
        Count.text = value.ToString();
        AdRewardImage.gameObject.SetActive(true);
        AdRewardImage.transform.Find("RewardUI").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            // The popup stays fully visible for two seconds and then shrinks with InBack.
            DOVirtual.DelayedCall(2.0f, () =>
            {
                AdRewardImage.transform.Find("RewardUI").DOScale(new Vector3(0.3f,0.3f,0.3f), 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                {
                    AdRewardImage.gameObject.SetActive(false);
                    // Setting the flag hands control to Update and NumberJumpAfterWatchAd. The ad
                    // button and tips are hidden so the reward cannot be claimed twice from this
                    // panel.
                    isNumberJump = true;
                    WatchAdAnima.gameObject.SetActive(false);
                    tipsAnima.gameObject.SetActive(false);
                });
            });
        });
    }
}
