/*
 * Receives AppLovin plugin event strings and reacts by substring match: a reward-approved event
 * grants the reward selected by HSAD.callBackIndex, and load-failure or hidden events request the
 * next rewarded ad. It shares callBackIndex with HSAD, which must set it before the ad is shown,
 * and its reward table mirrors the Vungle and Unity handlers in HSAD.
 */
using UnityEngine;
using I2.Loc;
using DG.Tweening;


public class ApplovinListener:MonoBehaviour
{
	private void onAppLovinEventReceived (string ev)
	{
		Debug.Log ("ev:" + ev);
		if (ev.Contains ("REWARDAPPROVEDINFO")) {
			// Expects at least three '|'-separated fields with a numeric second field;
			// double.Parse throws otherwise.
			char charSpilt = '|';
			string[] array = ev.Split (charSpilt);
			double amount = double.Parse (array [1]);
			string reCurrency = array [2];

            HSGooglePlayServices.instance.WatchRewardAdMission();
			switch (HSAD.instance.callBackIndex) {
			case 0:
				ProfileManager.userProfile.Tips++;
				HSAD.instance.ShowWatchAdTipsInfo ();
				break;

			case 1:
				// Random.Range on ints excludes the upper bound, so bonus is -10 to 10 and the
				// gain is 90 to 110 coins; for example, -3 gives 97.
				int bonus1 = Random.Range (-10, 11);
				ProfileManager.userProfile.RandomCoin = bonus1;
				ProfileManager.userProfile.Coins += 100 + bonus1;
				TipsInfo.instance.ClosedFailedGoods ();
				TipsInfo.instance.showAddCoin ();
				break;

			case 2:
				int bonus2 = Random.Range (-10, 11);
				ProfileManager.userProfile.RandomCoin = bonus2;
				LevelSelect.instance.GetJumpValue ();
				ProfileManager.userProfile.Coins += 100 + bonus2;
				LevelSelect.instance.ShowWatchAdCompleted ();
				break;
			case 3:
				int bonus3 = Random.Range (-10, 11);
				ProfileManager.userProfile.RandomCoin = bonus3;
				TaskSettings.instance.GetJumpValue ();
				ProfileManager.userProfile.Coins += 100 + bonus3;
				TaskSettings.instance.ShowWatchAdCompleted ();
				break;
			case 4:
				int bonus4 = Random.Range (-10, 11);
				ProfileManager.userProfile.RandomCoin = bonus4;
				ProfileManager.userProfile.Coins += 100 + bonus4;
				GameOver.insance.ShowWatchAdCompleted ();
				GameOver.insance.GetJumpValue ();

				break;
			case 5:
				int bonus5 = Random.Range (-10, 11);
				ProfileManager.userProfile.RandomCoin = bonus5;
				ProfileManager.userProfile.Coins += 100 + bonus5;
				GameOverDailyTask.instance.ShowWatchAdCompleted ();
				GameOverDailyTask.instance.GetJumpValue ();
				break;
			}

		} else if (ev.Contains ("LOADEDREWARDED")) {
		} else if (ev.Contains ("LOADFAILED")) {
			// Reloading here keeps a rewarded ad queued after a failed load.
			AppLovin.LoadRewardedInterstitial ();
		} else if (ev.Contains ("LOADREWARDEDFAILED")) {
			AppLovin.LoadRewardedInterstitial ();
		} else if (ev.Contains ("HIDDENREWARDED")) {
			AppLovin.LoadRewardedInterstitial ();
		}
	}

}
