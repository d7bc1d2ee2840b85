using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// One level button per difficulty. It unlocks once the profile's stars reach payStar, and it stays
/// blocked while that difficulty's saved cooldown is still running.
/// </summary>
public class TaskItem : MonoBehaviour {

	//The sprite that invokes the level state
	public Sprite startSprite;
	public Sprite graySprite;

	//Level countdown
	public Text countDown;

	//The number of stars needed to open the level
	public int payStar;

	//level button
	public Button startGame;

	//Lock mask
	public Image lockImg;

	//The type of level
	public LevelType type;

	public bool isUnlock;
	public bool isWaitTime;

	//Remaining time
	public int leftTime;

	//Recording time
	private DateTime oldTime;

	void Start () {

		// The saved target time is read only once here. After that the coroutine counts down
		// locally, so a later change to the stored key is not seen until this object starts again.
		getLeftTime();

		startGame.onClick.AddListener(selectMap);

	}

	void Update () {

		// The wait flag and the unlock flag are recomputed every frame, so a change in stars or
		// the end of the countdown shows up without any event.
		countDown.text = secToTime(leftTime);

		if(leftTime > 0){
			isWaitTime = true;
		}else{
			isWaitTime = false;
		}

		GetisUnlock();

		UpdateUI();
		
	}

	//Select the selected level
	private void selectMap(){
		if (isUnlock) {
			if (!isWaitTime) {
				selectClick();
			}else{
				Debug.Log("耐心等待");
			}
		} else {
			// This is the number of stars still missing. For example, payStar 30 with 12 stars
			// gives the toast "18 Stars Are Required".
			int num = payStar - ProfileManager.userProfile.Star;
			Debug.Log("num:" + num);
			// The toast is parented to the scene object named "Canvas", so such an object must
			// exist.
			GameObject to = Instantiate (Resources.Load ("ToManyRequest")) as GameObject;
			to.GetComponent<TooManyRequestMove> ().Msg = num + " Stars Are Required \n To Unlock This Level";
			to.transform.SetParent (GameObject.Find ("Canvas").transform);
			to.transform.localPosition = new Vector3 (0, 0, 0);
			to.transform.localScale = Vector3.one;
		}
	}

	//When selecting a level
	private void selectClick() {

		SoundController.Sound.ButtonClick();
		int index = 0;

		//Determine the level type
		switch (type) {
			case LevelType.Easy:
				// The integer Random.Range excludes its upper bound, so Easy picks a map from 0 to
				// 209.
				index = UnityEngine.Random.Range(0,210);
				ProfileManager.userProfile.SelectLevelType = LevelType.Easy;
				break;
			case LevelType.Normal:
				index = UnityEngine.Random.Range(0,150);
				ProfileManager.userProfile.SelectLevelType = LevelType.Normal;
				break;
			case LevelType.Hard:
				index = UnityEngine.Random.Range(0,90);
				ProfileManager.userProfile.SelectLevelType = LevelType.Hard;
				break;
			case LevelType.Challenge:
				index = UnityEngine.Random.Range(0,60);
				ProfileManager.userProfile.SelectLevelType = LevelType.Challenge;
				break;
			// For any other type, the map index stays 0 and SelectLevelType is left unchanged.
			default:
				break;
		}
		ProfileManager.userProfile.SelectMap = index;

		ProfileManager.userProfile.SelectGameType = GameType.DailyTask;

		// The target scene is stored before the Loading scene is opened.
		Loading.LoadScene = "Main";
		SceneManager.LoadScene("Loading");

	}

	//Update UI
	private void UpdateUI(){

		if (isUnlock) {

			if (!isWaitTime) {
				//Hide the mask
				lockImg.gameObject.SetActive(false);
				//Remaining time to hide
				countDown.enabled = false;
				//Can click
				startGame.transform.GetComponent<Image>().overrideSprite = startSprite;
				startGame.transform.GetComponent<Image>().SetNativeSize();

			}else {
				//Hide the mask
				lockImg.gameObject.SetActive(false);
				//Remaining time can be displayed
				countDown.enabled = true;
				//Waiting for the countdown
				startGame.transform.GetComponent<Image>().overrideSprite = graySprite;
				startGame.transform.GetComponent<Image>().SetNativeSize();
			}

		}else{
			//display mask
			lockImg.gameObject.SetActive(true);
			//Remaining time to hide
			countDown.enabled = false;
			//Unclickable
			startGame.transform.GetComponent<Image>().overrideSprite = graySprite;
			startGame.transform.GetComponent<Image>().SetNativeSize();
		}

	}

	//Get the remaining time for each level based on the type

	private void getLeftTime(){

		// Each difficulty uses its own "<Type>targetTime" key. A target in the past gives a
		// leftTime of zero or less, which means no wait. DateTime.Parse uses the current culture
		// and throws on a string it cannot read.
		switch(type){
			case LevelType.Easy:
			if (PlayerPrefs.HasKey("EasytargetTime")) {
				//Recording time
				DateTime tarTime = DateTime.Parse(PlayerPrefs.GetString("EasytargetTime"));
				Debug.Log("tarTime:" + tarTime);
				TimeSpan time = tarTime - DateTime.Now;
				leftTime = (int) time.TotalSeconds;
			}else{
				leftTime = 0;
			}
				break;
			case LevelType.Normal:
			if (PlayerPrefs.HasKey("NormaltargetTime")) {
				
				DateTime tarTime = DateTime.Parse(PlayerPrefs.GetString("NormaltargetTime"));
				Debug.Log("tarTime:" + tarTime);
				TimeSpan time = tarTime - DateTime.Now;
				leftTime = (int) time.TotalSeconds;
			}else{
				leftTime = 0;
			}
				break;
			case LevelType.Hard:
			if (PlayerPrefs.HasKey("HardtargetTime")) {
				//Recording time
				DateTime tarTime = DateTime.Parse(PlayerPrefs.GetString("HardtargetTime"));
				Debug.Log("tarTime:" + tarTime);
				TimeSpan time = tarTime - DateTime.Now;
				leftTime = (int) time.TotalSeconds;
			}else{
				leftTime = 0;
			}
				break;
			case LevelType.Challenge:
			if (PlayerPrefs.HasKey("ChallengetargetTime")) {
				//Recording time
				DateTime tarTime = DateTime.Parse(PlayerPrefs.GetString("ChallengetargetTime"));
				Debug.Log("tarTime:" + tarTime);
				TimeSpan time = tarTime - DateTime.Now;
				leftTime = (int) time.TotalSeconds;
			}else{
				leftTime = 0;
			}
				break;
		}

		// The coroutine subtracts one each second until zero. It only runs while this object is
		// active.
		StartCoroutine(CountDownTime());

	}

	//Countdown
	IEnumerator CountDownTime(){
		while (leftTime > 0) {
			yield return new WaitForSeconds(1f);
			leftTime--;
		}
	}

	//Convert countdown seconds to hours, minutes, seconds
	private string secToTime(int time) {  

		string timeStr = null;  

		int hour = 0;  
		int minute = 0;  
		int second = 0;
		// Example: 3725 seconds gives 62 minutes, so the result is "01:02:05". Anything over 99
		// hours is shown as "99:59:59".
		if (time <= 0)  
			return "00:00:00";  
		else {  
			minute = time / 60;  
			if (minute < 60) {  
				second = time % 60;  
				timeStr  = unitFormat(hour) + ":" + unitFormat(minute) + ":" + unitFormat(second);
			} else {  
				hour = minute / 60;  
				if (hour > 99)
					return "99:59:59";
				minute = minute % 60;  
				second = time - hour * 3600 - minute * 60;  
				timeStr = unitFormat(hour) + ":" + unitFormat(minute) + ":" + unitFormat(second);  
			}  
		}  
		return timeStr;  
	}  

	//Value to format two bits of string
	private string unitFormat(int i){
		string retStr = null;
		// Values from 0 to 9 are padded to two digits. Larger values, such as hours up to 99, are
		// printed as they are.
		if (i >= 0 && i < 10)
			retStr = "0" + i.ToString();
		else
			retStr = "" + i;
		return retStr;
	}

	//Check if the current level is locked
	private void GetisUnlock()
	{
		//First by checking the number of stars, condition is met
		int star = ProfileManager.userProfile.Star;

		// The comparison is greater-or-equal, so a payStar of 0 or less is always unlocked.
		if (star >= payStar) {
			isUnlock = true;
		} else {
			isUnlock = false;
		}
	}
}
