/*
 * Drives the level-select screen. Start shows the coin total, shows the level panel that matches
 * the saved level type, and wires the three buttons. Update refreshes the star count every frame,
 * runs the coin count-up while isNumberJump is set, and handles Escape by closing settings or
 * opening a leave dialog. After a rewarded ad, ShowWatchAdCompleted plays the reward popup and
 * then sets isNumberJump, and NumberJumpAfterWatchAd counts the shown coins from scoreView up to
 * score, which GetJumpValue fills.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelect : MonoBehaviour {

    
    /// <summary>
    /// Set to the live screen in Start; null before then.
    /// </summary>
    public static LevelSelect instance = null;
    public Transform SettingBg;
    public Text Star;
    public Text Coins;
    public GameObject[] fourLevelPanel;
    public Image AdRewardImage;
    public Text RewardCoin;
    public GameObject moreGame;
    public GameObject ExitDialog;

    private GameObject dialogBg;
    
    public Button SettingBtn;
    public Button CloseBtn;
    public Button WatchAdBtn;
    void Start() {
        instance = this;
        Coins.text = ProfileManager.userProfile.Coins.ToString();
        ShowSelectType();

        // Cached once because the Escape handling in Update scales this child each time the
        // more-game dialog opens.
        dialogBg = moreGame.transform.Find("DialogBg").gameObject;


        SettingBtn.onClick.AddListener(GameSettings);
        // Each button also plays the click sound through ButtonClick on its onDown event, apart
        // from its click action.
        EventTriggerListener.Get(SettingBtn.gameObject).onDown += ButtonClick;
        CloseBtn.onClick.AddListener(GoToCover);
        EventTriggerListener.Get(CloseBtn.gameObject).onDown += ButtonClick;
        WatchAdBtn.onClick.AddListener(ShowRewardAd);
        EventTriggerListener.Get(WatchAdBtn.gameObject).onDown += ButtonClick;

        if (Application.platform == RuntimePlatform.Android)
        {
            HSAD.instance.HideGoogleBanner();
        }
    }
    void Update() {
        Star.text = ProfileManager.userProfile.Star.ToString();
        if (isNumberJump == true)
        {
            NumberJumpAfterWatchAd();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // If the settings panel's parent is active, Escape closes it. Otherwise it opens the
            // more-game dialog when an ad picture exists, or else the exit dialog, growing it to
            // full size with OutBack.
            if (SettingBg.parent.gameObject.activeSelf)
            {
                SoundController.Sound.ButtonClick();
                SettingBg.parent.GetComponent<GameSettings>().Closed();
            }
            else
            {
                SoundController.Sound.ButtonClick();
                if (HSJsonManager.instance.IsAdPicExist())
                {
                    moreGame.SetActive(true);
                    dialogBg.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
                }
                else
                {
                    this.ExitDialog.SetActive(true);
                    this.ExitDialog.transform.Find("DialogBg").transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
                }
                
            }
        }
    }
    public void GoToCover()
    {
        // SceneManager.LoadScene finishes on the next frame, so the scene name set on the
        // following line is in place before the Loading scene starts.
        SceneManager.LoadScene("Loading");
        Loading.LoadScene = "Cover";
    }
    void ButtonClick(GameObject go)
    {
        SoundController.Sound.ButtonClick();
    }
    public void GameSettings()
    {
        SettingBg.parent.gameObject.SetActive(true);
        SettingBg.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }
    public void ShowRewardAd()
    {
        if (HSAD.instance.IsRewardAdAvailable())
        {
            HSAD.instance.ShowHSRewardAd(2);
        }
        else
        {
            HSAD.instance.TooManyRequestToast();
        }
    }
    /// <summary>
    /// Activates only the panel for the saved type (Easy 0, Normal 1, Hard 2, Challenge 3) and
    /// hides the other three. Any other value leaves all panels as they are, and the array needs at
    /// least four entries.
    /// </summary>
    void ShowSelectType()
    {
        switch (ProfileManager.userProfile.SelectLevelType)
        {
            case LevelType.Easy:
                fourLevelPanel[0].SetActive(true);
                fourLevelPanel[1].SetActive(false);
                fourLevelPanel[2].SetActive(false);
                fourLevelPanel[3].SetActive(false);
                break;
            case LevelType.Normal:
                fourLevelPanel[0].SetActive(false);
                fourLevelPanel[1].SetActive(true);
                fourLevelPanel[2].SetActive(false);
                fourLevelPanel[3].SetActive(false);
                break;
            case LevelType.Hard:
                fourLevelPanel[0].SetActive(false);
                fourLevelPanel[1].SetActive(false);
                fourLevelPanel[2].SetActive(true);
                fourLevelPanel[3].SetActive(false);
                break;
            case LevelType.Challenge:
                fourLevelPanel[0].SetActive(false);
                fourLevelPanel[1].SetActive(false);
                fourLevelPanel[2].SetActive(false);
                fourLevelPanel[3].SetActive(true);
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// A float, so the small per-frame steps of the count-up add up.
    /// </summary>
    float scoreView;//当前显示分数
    public static int score = 0;
    public bool isNumberJump = false;
    /// <summary>
    /// Starts the count-up at the current coin total and sets the target 100 + RandomCoin above it.
    /// This is the same amount ShowWatchAdCompleted shows as the reward.
    /// </summary>
    public void GetJumpValue()
    {
        scoreView = ProfileManager.userProfile.Coins;
        score = 100 + ProfileManager.userProfile.RandomCoin + (int)scoreView;
    }
    /// <summary>
    /// Update calls this each frame while isNumberJump is set. Each step adds score/2 per second:
    /// with 500 coins and RandomCoin 20, score is 620, and the 120 gap closes in about 0.39 s. The
    /// frame that reaches score snaps to it, clears the flag and plays the closing coin sound.
    /// </summary>
    public void NumberJumpAfterWatchAd()
    {
        if (scoreView < score)
        {
            scoreView += Time.deltaTime * score / 2;
        }
        else
        {
            scoreView = score;
            isNumberJump = false;
            SoundController.Sound.CloseCoinAdd();
        }
        Coins.text = FormatString((int)scoreView);
    }
    /// <summary>
    /// Walks the digits right to left, adding a comma after every third digit unless it is the
    /// last, then reverses the result. For 1234567 the pass builds "765,432,1", giving "1,234,567";
    /// for 123456 no comma follows the sixth digit, giving "123,456".
    /// </summary>
    public string FormatString(int numb)
    {
        string num = string.Empty + numb;
        string result = string.Empty;
        int temp = 0;

        for (int i = num.Length - 1; i >= 0; --i)
        {
            ++temp;
            if (temp % 3 == 0 && temp != num.Length)
            {
                result += num[i] + ",";
            }
            else
            {
                result += num[i];
            }
        }

        string strNum = string.Empty;

        for(int i= result.Length - 1; i>=0; i--)
        {
            strNum += result[i];
        }




        return strNum;
    }
    /// <summary>
    /// Pops the reward image in over 0.3 s, waits 2 s, then shrinks it to half size. After that it
    /// plays the reward sound, hides the image and the watch-ad button, and sets isNumberJump so
    /// Update starts the count-up.
    /// </summary>
    public void ShowWatchAdCompleted()
    {
        int rewardCoin = 100 + ProfileManager.userProfile.RandomCoin;
        RewardCoin.text = rewardCoin.ToString();
        AdRewardImage.gameObject.SetActive(true);
        AdRewardImage.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(()=>{

            DOVirtual.DelayedCall(2f, () => {

                AdRewardImage.transform.DOScale(new Vector3(0.5f,0.5f,0.5f), 0.3f).SetEase(Ease.InBack).OnComplete(() => {

                    SoundController.Sound.CoinAddReward();

                    AdRewardImage.gameObject.SetActive(false);

                    isNumberJump = true;

                    WatchAdBtn.gameObject.SetActive(false);

                });

            });

        });
        
    }
}
