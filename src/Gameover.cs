/*
 * Runs the level-complete panel. When the panel is enabled it shows the first-clear coin bonus and
 * the mode's completion percentage. PlayAnima and MoveAnima then reveal the stars, rewards and
 * buttons on timed tweens. The navigation buttons store a scene name in Loading.LoadScene before
 * loading the Loading scene. ShowWatchAdCompleted starts a per-frame count-up in Update, running
 * from scoreView to the static score that GetJumpValue prepares. Disabling the panel advances the
 * mode's unlocked-level counter when the newest level was played, using the tempType that
 * isFirstPlay records during OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System;

public class GameOver : MonoBehaviour
{
	/// <summary>
	/// This class assigns it only in Start, not Awake, so it is null until this panel's first Start
	/// has run.
	/// </summary>
	public static GameOver insance = null;
	public Image AdRewardImage;
	public Text coinReward;
	public Animation ThreeBannersAnima;
	public Image firstStarAnima, secondStarAnima, thridStarAnima;
	public GameObject threeStar;
	public Text reachProgress;
	public Text ShowText;
	public Animation bonusImage, tipsAnima, WatchAdAnima;
	public Image CoverImage, nextImage, restarImage;
	public Image FaceBook;

	public int jumpTimes = 100;
	/// <summary>
	/// The level mode captured by isFirstPlay. OnDisable and GoNextLevel read it, so isFirstPlay
	/// (run from OnEnable) must have run first.
	/// </summary>
	private LevelType tempType;
	public bool isNumberJump;
	/// <summary>
	/// Target coin total for the count-up, set by GetJumpValue to 100 + RandomCoin + first-clear
	/// bonus.
	/// </summary>
	public static int score;
	/// <summary>
	/// Number currently shown during the count-up. It is a float so the small per-frame increments
	/// add up instead of truncating to zero.
	/// </summary>
	private float scoreView;
	private Button WatchAdButton;
	private int result;

	/// <summary>
	/// Each button gets its action on click and the shared click sound on pointer-down through
	/// EventTriggerListener.
	/// </summary>
	void Start()
	{
		insance = this;
		WatchAdButton = WatchAdAnima.GetComponent<Button>();
		CoverImage.GetComponent<Button>().onClick.AddListener(GoBackToCover);
		EventTriggerListener.Get(CoverImage.gameObject).onDown += OnButtonClick;
		nextImage.GetComponent<Button>().onClick.AddListener(GoNextLevel);
		EventTriggerListener.Get(nextImage.gameObject).onDown += OnButtonClick;
		restarImage.GetComponent<Button>().onClick.AddListener(OnceAgain);
		EventTriggerListener.Get(restarImage.gameObject).onDown += OnButtonClick;
		WatchAdButton.onClick.AddListener(WatchAd);
		EventTriggerListener.Get(WatchAdButton.gameObject).onDown += OnButtonClick;
	}

	void Update()
	{
		if(isNumberJump)
		{
			NumberJumpAfterWatchAd();
		}
	}

	/// <summary>
	/// The forced level-select flag overrides the normal destination in this method, OnceAgain and
	/// GoNextLevel alike.
	/// </summary>
	public void GoBackToCover()
	{
		if (MainGameControl.isForceToLevelSelect)
		{
			Loading.LoadScene = "LevelSelect";
			SceneManager.LoadScene("Loading");
		}
		else
		{
			// Deactivating first runs OnDisable, which advances the unlocked-level counter before
			// the scene changes.
			gameObject.SetActive(false);
			Loading.LoadScene = "Cover";
			SceneManager.LoadScene("Loading");
		}
	}

	public void OnceAgain()
	{
		if (MainGameControl.isForceToLevelSelect)
		{
			Loading.LoadScene = "LevelSelect";
			SceneManager.LoadScene("Loading");
		}
		else
		{
			gameObject.SetActive(false);
			string sceneName = string.Empty;
			// Reloads the active scene by name, so the same level is played again with SelectMap
			// unchanged.
			sceneName = (SceneManager.GetActiveScene()).name;
			Loading.LoadScene = sceneName;
			SceneManager.LoadScene("Loading");
		}
	}

	/// <summary>
	/// Shows the rewarded ad when one is ready and the toast otherwise; no reward is granted in
	/// this method.
	/// </summary>
	public void WatchAd()
	{
		if (HSAD.instance.IsRewardAdAvailable())
		{
			HSAD.instance.ShowHSRewardAd(4);
		}
		else
		{
			HSAD.instance.TooManyRequestToast();
		}
	}

	public void GoNextLevel()
	{
		if (MainGameControl.isForceToLevelSelect)
		{
			Loading.LoadScene = "LevelSelect";
			SceneManager.LoadScene("Loading");
		}
		else
		{
			// The panel shrinks over 0.3 s first, and all scene work waits for the tween to
			// finish.
			gameObject.transform.DOScale(0,0.3f).SetEase(Ease.InBack).OnComplete(() =>
				{
					// SetActive(false) must come before SelectMap++, because OnDisable compares
					// the map just played with the unlocked counter; after the increment it would
					// compare the next map.
					gameObject.SetActive(false);
					ProfileManager.userProfile.SelectMap++;
					PlayerPrefs.Save();
					// Past the mode's last level, e.g. SelectMap 210 in Easy, there is no next
					// level to reload, so it returns to level select.
					if(isEndOfLevel(ProfileManager.userProfile.SelectMap,tempType))
					{
						Loading.LoadScene = "LevelSelect";
						SceneManager.LoadScene("Loading");
					}
					else
					{
						string sceneName = string.Empty;
						sceneName = (SceneManager.GetActiveScene()).name;	
						Loading.LoadScene = sceneName;
						SceneManager.LoadScene("Loading");
					}
				});		
		}
	}


	void OnEnable()
	{
		ShowReachProgress();
	}

	/// <summary>
	/// True when the selected map equals the mode's furthest unlocked level; e.g. EasyLevel 12 with
	/// SelectMap 12 gives true, while SelectMap 5 gives false. As a side effect it stores the mode
	/// in tempType. Modes outside the four cases give false.
	/// </summary>
	public bool isFirstPlay()
	{
		bool flag = false;
		int levelIndex = ProfileManager.userProfile.SelectMap;
		tempType = ProfileManager.userProfile.SelectLevelType;
		switch (tempType)
		{
		case LevelType.Easy:
			if (levelIndex == ProfileManager.userProfile.EasyLevel)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			break;
		case LevelType.Challenge:
			if (levelIndex == ProfileManager.userProfile.ChallengeLevel)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			break;
		case LevelType.Normal:
			if (levelIndex == ProfileManager.userProfile.NormalLevel)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			break;
		case LevelType.Hard:
			if (levelIndex == ProfileManager.userProfile.HardLevel)
			{
				flag = true;
			}
			else
			{
				flag = false;
			}
			break;
		}
		return flag;
	}

	private void ShowReachProgress()
	{
		// The switch takes the mode from MainGameControl on the Canvas, while isFirstPlay reads it
		// from the profile; both must agree for the bonus and progress to match.
		var levelType = GameObject.Find("Canvas").GetComponent<MainGameControl>().selectLevelType;
		switch (levelType)
		{
		case LevelType.Easy:
			if (isFirstPlay())
			{
				// The first-clear bonus per mode is 10, 20, 30 or 40 coins, and replays show 0.
				ShowText.text = 10.ToString();
			}
			else
			{
				ShowText.text = 0.ToString();
			}
			if (ProfileManager.userProfile.EasyLevel < 210)
			{
				// Progress is (unlocked + 1) / 210 as a percentage rounded to one decimal:
				// EasyLevel 20 gives 21 / 210 = 10%, and EasyLevel 49 gives 50 / 210 ≈ 23.8%.
				reachProgress.text = Math.Round((ProfileManager.userProfile.EasyLevel + 1) / 210f * 100, 1).ToString() + "%";
			}
			else
			{
				reachProgress.text = "100%";
			}
			break;
		case LevelType.Normal:
			if (isFirstPlay())
			{
				ShowText.text = 20.ToString();
			}
			else
			{
				ShowText.text = 0.ToString();
			}

			// Normal, Hard and Challenge use totals of 150, 90 and 60; e.g. NormalLevel 49 gives
			// 50 / 150 = 33.3%.
			if (ProfileManager.userProfile.NormalLevel < 150)
			{
				reachProgress.text = Math.Round((ProfileManager.userProfile.NormalLevel + 1) / 150f * 100, 1).ToString() + "%";
			}
			else
			{
				reachProgress.text = "100%";
			}
			break;
		case LevelType.Hard:
			if (isFirstPlay())
			{
				ShowText.text = 30.ToString();
			}
			else
			{
				ShowText.text = 0.ToString();
			}

			if (ProfileManager.userProfile.HardLevel < 90)
			{
				reachProgress.text = Math.Round((ProfileManager.userProfile.HardLevel + 1) / 90f * 100, 1).ToString() + "%";
			}
			else
			{
				reachProgress.text = "100%";
			}		
			break;
		case LevelType.Challenge:
			if (isFirstPlay())
			{
				ShowText.text = 40.ToString();
			}
			else
			{
				ShowText.text = 0.ToString();
			}

			if (ProfileManager.userProfile.ChallengeLevel < 60)
			{
				reachProgress.text = Math.Round((ProfileManager.userProfile.ChallengeLevel + 1) / 60f * 100, 1).ToString() + "%";
			}
			else
			{
				reachProgress.text = "100%";
			}	
			break;
		}
	}

	/// <summary>
	/// Each frame adds score / 2 per second, so a count from 0 takes about two seconds. For
	/// example, score 160 counting on from a bonus of 10 rises by 80 per second and ends after
	/// about 1.9 s. Once it reaches or passes score, it snaps to score exactly, stops the count-up
	/// and calls CloseCoinAdd.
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
		ShowText.text = FormatString((int)scoreView);
	}

	private void OnButtonClick(GameObject go)
	{
		SoundController.Sound.ButtonClick();
	}

	/// <summary>
	/// Sets the count-up start to the first-clear bonus already shown in ShowText and the target to
	/// 100 + RandomCoin + that bonus, so the display counts on from the bonus. It must run before
	/// isNumberJump is set, since score and scoreView otherwise keep earlier values.
	/// </summary>
	public void GetJumpValue()
	{
		LevelType gameMode = GameObject.Find("Canvas").GetComponent<MainGameControl>().selectLevelType;
		if (isFirstPlay())
		{
			switch (gameMode)
			{
			case LevelType.Easy:
				scoreView = 10;
				break;
			case LevelType.Normal:
				scoreView = 20;
				break;
			case LevelType.Hard:
				scoreView = 30;
				break;
			case LevelType.Challenge:
				scoreView = 40;
				break;
			}
		}
		else
		{
			scoreView = 0;
		}
		score = 100 + ProfileManager.userProfile.RandomCoin + (int)scoreView;
	}

	/// <summary>
	/// Adds thousands separators by walking the digits from the right, putting a comma after every
	/// third digit unless it is the last one, then reversing. For example, 1234567 builds
	/// "765,432,1" and returns "1,234,567"; for 123 the count of 3 equals the length, so no comma
	/// is added.
	/// </summary>
	public string FormatString(int numb)
	{
		string numbStr = string.Empty + numb;
		var data = string.Empty;
		int count = 0;
		for (int i = numbStr.Length - 1; i >= 0; i--)
		{
			count++;
			if (count % 3 == 0 && count != numbStr.Length)
			{
				data = data + numbStr[i] + ",";
			}
			else
			{
				data += numbStr[i];
			}
		}
		string reVal = string.Empty;
		for (int i = data.Length - 1; i >= 0; i--)
		{
			reVal += data[i];
		}
		return reVal;
	}

	/// <summary>
	/// Runs on every deactivation, including the one in GoNextLevel's tween callback. Past the last
	/// level it only loads level select. Otherwise the unlocked counter rises by one only when the
	/// map just played was the newest, so replaying an older level leaves it unchanged.
	/// </summary>
	void OnDisable()
	{
		if (isEndOfLevel(ProfileManager.userProfile.SelectMap,tempType))
		{
			Loading.LoadScene = "LevelSelect";
			SceneManager.LoadScene("Loading");
		}
		else
		{
			int levelIndex = ProfileManager.userProfile.SelectMap;
			switch (tempType)
			{
			case LevelType.Easy:
				if (levelIndex == ProfileManager.userProfile.EasyLevel)
				{
					ProfileManager.userProfile.EasyLevel++;
				}
				break;
			case LevelType.Normal:
				if (levelIndex == ProfileManager.userProfile.NormalLevel)
				{
					ProfileManager.userProfile.NormalLevel++;
				}
				break;
			case LevelType.Hard:
				if (levelIndex == ProfileManager.userProfile.HardLevel)
				{
					ProfileManager.userProfile.HardLevel++;
				}
				break;
			case LevelType.Challenge:
				if (levelIndex == ProfileManager.userProfile.ChallengeLevel)
				{
					ProfileManager.userProfile.ChallengeLevel++;
				}
				break;
			}

		}
		isStageClearLevel();
	}

	/// <summary>
	/// A mode reports its clear when its counter equals the total exactly (210, 150, 90 or 60). All
	/// four modes are checked on every call, not only the mode just played.
	/// </summary>
	private void isStageClearLevel()
	{
		if (ProfileManager.userProfile.EasyLevel == 210)
		{
			HSGooglePlayServices.instance.StageClearEasyLevel();
		}
		if (ProfileManager.userProfile.NormalLevel == 150)
		{
			HSGooglePlayServices.instance.StageClearNormalLevel();
		}
		if (ProfileManager.userProfile.HardLevel == 90)
		{
			HSGooglePlayServices.instance.StageClearHardLevel();
		}
		if (ProfileManager.userProfile.ChallengeLevel == 60)
		{
			HSGooglePlayServices.instance.StageClearChallengeLevel();
		}
	}

	/// <summary>
	/// True only when the newest level is being played and its index is already at or past the
	/// mode's total.
	/// </summary>
	public bool isEndOfTips()
	{
		return isFirstPlay() && isEndOfLevel(ProfileManager.userProfile.SelectMap, ProfileManager.userProfile.SelectLevelType);
	}

	/// <summary>
	/// A map index at or above the mode's total (210, 150, 90, 60) counts as past the end; unknown
	/// modes give false.
	/// </summary>
	private bool isEndOfLevel(int map,LevelType type)
	{
		bool flag = false;
		switch(type)
		{
		case LevelType.Easy:
			if(map < 210)
			{
				flag = false;
			}
			else
			{
				flag = true;
			}
			break;
		case LevelType.Normal:
			if(map < 150)
			{
				flag = false;
			}
			else
			{
				flag = true;
			}
			break;
		case LevelType.Hard:
			if(map < 90)
			{
				flag = false;
			}
			else
			{
				flag = true;
			}
			break;
		case LevelType.Challenge:
			if(map < 60)
			{
				flag = false;
			}
			else
			{
				flag = true;
			}
			break;
		}
		return flag;
	}

	/// <summary>
	/// Starts the star sequence, then slides the buttons in after 3 s.
	/// </summary>
	public void GameOverTweenEvent()
	{
		PlayAnima();
		DOVirtual.DelayedCall(3f, () => MoveAnima());
	}

	private void MoveAnima()
	{
		// The staggered durations (0.1 to 0.4 s) make the buttons arrive one after another; only
		// the last tween carries the follow-up.
		CoverImage.transform.DOLocalMoveY(251f, 0.1f);
		nextImage.transform.DOLocalMoveY(251f, 0.2f);
		restarImage.transform.DOLocalMoveY(251f, 0.3f);
		FaceBook.transform.DOLocalMoveY(-512f, 0.4f).OnComplete(() =>
			{
				// An interstitial is shown only when at least 60 s have passed since the shared
				// MainGameControl timestamp, which is then reset. The rating dialog is tried only
				// when no interstitial is shown, so the two never appear together here.
				if ((DateTime.Now - MainGameControl.currentDataTime).TotalSeconds >= 60)
				{
					Debug.Log("添加广告");
					HSAD.instance.ShowInterstitialad();
					MainGameControl.currentDataTime = DateTime.Now;
				}else{
					ShowFiveStarParise();
				}
			});
	}

	public void ShowFiveStarParise()
	{
		// All three conditions must hold: rating not yet given, Easy mode, and EasyLevel exactly
		// 4.
		if (ProfileManager.userProfile.IsFirstGiveParise == 0 && ProfileManager.userProfile.SelectLevelType == LevelType.Easy && ProfileManager.userProfile.EasyLevel == 4)
		{
			GameObject fiveStar = Instantiate(Resources.Load("Five-star praise")) as GameObject;
			fiveStar.SetActive(true);
			fiveStar.transform.SetParent(GameObject.Find("Canvas").transform);
			// The scale is reset after parenting because SetParent keeps the world transform by
			// default, which can change the local scale under the Canvas.
			fiveStar.transform.localScale = Vector3.one;
			fiveStar.transform.Find("DialogBg").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
		}
	}

	/// <summary>
	/// Timeline: the banner animation plays at 0 s, and the stars follow at 0.4, 0.8 and 1.2 s.
	/// Each star scales, moves to its slot and fades in over 0.3 s, with a sound on arrival. The ad
	/// prompts come at 2 s. The true argument makes each delay ignore Time.timeScale, so the
	/// sequence still plays while time is scaled to zero.
	/// </summary>
	public void PlayAnima()
	{
		ThreeBannersAnima.Play("GameOverStar");
		DOVirtual.DelayedCall(0.4f, () => {
			SoundController.Sound.BannerAppear();
			firstStarAnima.gameObject.SetActive(true);
			firstStarAnima.transform.DOScale(1f, 0.3f).SetEase(Ease.InCubic);
			firstStarAnima.transform.DOLocalMove(new Vector3(-81.5f, 160f, 0f), 0.3f)
				.SetEase(Ease.InCubic).OnComplete(() => {
					SoundController.Sound.FirstStar();
				});
			firstStarAnima.DOFade(1f, 0.3f);
		}, true);
		DOVirtual.DelayedCall(0.8f, () => {
			secondStarAnima.gameObject.SetActive(true);
			secondStarAnima.transform.DOScale(1f, 0.3f).SetEase(Ease.InCubic);
			secondStarAnima.transform.DOLocalMove(new Vector3(0f, 176f, 0f), 0.3f)
				.SetEase(Ease.InCubic).OnComplete(() => {
					SoundController.Sound.ScendStar();
				});
			secondStarAnima.DOFade(1f, 0.3f);
		}, true);
		DOVirtual.DelayedCall(1.2f, () => {
			thridStarAnima.gameObject.SetActive(true);
			thridStarAnima.transform.DOScale(1f, 0.3f).SetEase(Ease.InCubic);
			thridStarAnima.transform.DOLocalMove(new Vector3(81.5f, 160f, 0f), 0.3f)
				.SetEase(Ease.InCubic).OnComplete(() => {
					SoundController.Sound.ThridStar();
				});
			thridStarAnima.DOFade(1f, 0.3f);
		}, true).OnComplete(() => {
			reachProgress.gameObject.SetActive(true);
			reachProgress.GetComponent<Animation>().Play("GameOverStar");
			bonusImage.gameObject.SetActive(true);
			bonusImage.Play("GameOverStar");
		});
		DOVirtual.DelayedCall(2f, () => {
			tipsAnima.Play("GameOverAD");
			WatchAdAnima.Play("GameOverAD");
			// The ad-loop clip is queued so that it starts after the entry clip finishes.
			WatchAdAnima.PlayQueued("AdAniam");
		}, true);
	}

	public void ShowWatchAdCompleted()
	{
		// Shows only the ad's part, 100 + RandomCoin, because the first-clear bonus is already in
		// ShowText. The popup scales in, stays for 2 s and shrinks to 0.3; it then hides, starts
		// the count-up by setting isNumberJump, and hides the ad button and tips.
		int val = 100 + ProfileManager.userProfile.RandomCoin;
		coinReward.text = val.ToString();
		AdRewardImage.gameObject.SetActive(true);
		AdRewardImage.transform.Find("RewardUI").DOScale(new Vector3(1f, 1f, 1f),0.3f).SetEase(Ease.OutBack).OnComplete(()=> {
			DOVirtual.DelayedCall(2f, delegate() {
				AdRewardImage.transform.Find("RewardUI").DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f).SetEase(Ease.InBack).OnComplete(delegate()
				{
					SoundController.Sound.CoinAddReward();
					AdRewardImage.gameObject.SetActive(false);
					isNumberJump = true;
					WatchAdAnima.gameObject.SetActive(false);
					tipsAnima.gameObject.SetActive(false);
				});
			}, true);
		});
	}
}
