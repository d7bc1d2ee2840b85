/*
 * Wraps Google Play Games sign-in, leaderboard and achievement calls in one MonoBehaviour that
 * survives scene loads. Awake keeps the first instance in the static instance field and destroys
 * later copies. Start configures and activates the platform, then tries to sign in and routes the
 * result to SignInCallback. The public methods check that the local user is authenticated before
 * each UI call or achievement report, and failed sign-ins show an Android toast through
 * SignInFailedToast. Each named achievement method passes a fixed id string to UnlockAchievement.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class HSGooglePlayServices : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake. Its GameObject is marked DontDestroyOnLoad, so this
	/// reference stays valid across scene loads.
	/// </summary>
	public static HSGooglePlayServices instance;

	/// <summary>
	/// Eleven flags, indexed 0 to 10, written only through updateAchievementState.
	/// </summary>
	private bool[] isUnlockAchievement = new bool[11];

	private void Awake()
	{
		if (HSGooglePlayServices.instance == null)
		{
			HSGooglePlayServices.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else if (HSGooglePlayServices.instance != this)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.DebugLogEnabled = true;
		// InitializeInstance runs before Activate so the platform uses this configuration when it
		// becomes the active Social platform.
		PlayGamesPlatform.InitializeInstance(configuration);
		PlayGamesPlatform.Activate();
		// Passes true for the silent flag here, while SignIn passes false when the player asks to
		// sign in.
		PlayGamesPlatform.Instance.Authenticate(new Action<bool>(this.SignInCallback), true);
	}

	public void SignInCallback(bool success)
	{
		if (success)
		{
			Debug.Log("Sign OutSigned in as:" + Social.localUser.userName);
		}
		else
		{
			Debug.Log("Sign_in failed!");
			this.SignInFailedToast();
		}
	}

	private void SignInFailedToast()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");
		AndroidJavaObject context = androidJavaObject.Call<AndroidJavaObject>("getApplicationContext", new object[0]);
		// The toast is built inside runOnUiThread because Android widgets must be created on the
		// UI thread, not on Unity's thread.
		androidJavaObject.Call("runOnUiThread", new object[]
		{
			new AndroidJavaRunnable(delegate
			{
				Toast.CallStatic<AndroidJavaObject>("makeText", new object[]
				{
					context,
					"Sign_in failed, Please Check You Internet!",
					Toast.GetStatic<int>("LENGTH_SHORT")
				}).Call("show", new object[0]);
			})
		});
	}

	public void SignInCallbackOnUpdateScore(bool success)
	{
		if (success)
		{
		}
		else
		{
			Debug.Log("Sign_in failed!");
			this.SignInFailedToast();
		}
	}

	public void SignIn()
	{
		if (!PlayGamesPlatform.Instance.localUser.authenticated)
		{
			// SignIn toggles: it starts an interactive sign-in when the user is signed out, and
			// signs out when the user is signed in.
			PlayGamesPlatform.Instance.Authenticate(new Action<bool>(this.SignInCallbackOnUpdateScore), false);
		}
		else
		{
			PlayGamesPlatform.Instance.SignOut();
		}
	}

	public void ShowLeaderbords()
	{
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}
		else
		{
			Debug.Log("Cannot show leadbord: not authenticated");
		}
	}

	public void UpdateScore()
	{
	}

	public void ShowAchievements()
	{
		if (PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}
		else
		{
			this.SignInFailedToast();
		}
	}

	public void UnlockAchievement(string achievementId)
	{
		if (Social.localUser.authenticated)
		{
			// A progress of 100 marks the achievement unlocked. When the user is not
			// authenticated, the report is skipped with no retry and no message.
			PlayGamesPlatform.Instance.ReportProgress(achievementId, 100.0, delegate(bool success)
			{
				Debug.Log("unlock:" + achievementId + success);
			});
		}
	}

	private void updateAchievementState(int n)
	{
		// Out-of-range indexes past the end are ignored: on the 11-slot array, n = 10 sets the
		// last flag and n = 11 does nothing. A negative n still throws.
		if (this.isUnlockAchievement.Length > n)
		{
			this.isUnlockAchievement[n] = true;
		}
	}

	public void CompleteANormalGame()
	{
		this.UnlockAchievement("ACHIEVEMENT_ID_COMPLETE_NORMAL_GAME");
	}

	public void CompleteADailyTaskGame()
	{
		Debug.Log("完成一次日常任务");
		this.UnlockAchievement("ACHIEVEMENT_ID_COMPLETE_DAILY_TASK");
	}

	public void UnlockNormalLevel()
	{
		Debug.Log("解锁职业关卡");
		this.UnlockAchievement("ACHIEVEMENT_ID_UNLOCK_NORMAL_LEVEL");
	}

	public void UnlockHardLevel()
	{
		Debug.Log("解锁专家关卡");
		this.UnlockAchievement("ACHIEVEMENT_ID_UNLOCK_HARD_LEVEL");
	}

	public void UnlockChallengeLevel()
	{
		Debug.Log("解锁大师关卡");
		this.UnlockAchievement("ACHIEVEMENT_ID_UNLOCK_CHALLENGE_LEVEL");
	}

	public void StageClearEasyLevel()
	{
		Debug.Log("通关简单关卡");
		this.UnlockAchievement("ACHIEVEMENT_ID_CLEAR_EASY_LEVEL");
	}

	public void StageClearNormalLevel()
	{
		Debug.Log("通关职业关卡");
		this.UnlockAchievement("ACHIEVEMENT_ID_CLEAR_NORMAL_LEVEL");
	}

	public void StageClearHardLevel()
	{
		Debug.Log("通关专家关卡");
		this.UnlockAchievement("ACHIEVEMENT_ID_CLEAR_HARD_LEVEL");
	}

	public void StageClearChallengeLevel()
	{
		Debug.Log("通关大师关卡");
		this.UnlockAchievement("ACHIEVEMENT_ID_CLEAR_CHALLENGE_LEVEL");
	}

	public void WatchRewardAdMission()
	{
		Debug.Log("观看视频广告");
		this.UnlockAchievement("ACHIEVEMENT_ID_WATCH_REWARD_AD");
	}
}
