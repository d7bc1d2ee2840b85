using System;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

using DG.Tweening;

/// <summary>
/// Task-scene header. It shows star and coin labels, opens the settings or exit dialogs on Escape,
/// and runs the animated coin count-up after a reward ad.
/// </summary>
public class TaskSettings : MonoBehaviour {

	public static TaskSettings instance = null;	

	public Transform SettingBg;

	public Text Star;
	public Text Coins;

	public GameObject moreGame;

	private GameObject dialogBg;

	//Exit dialog box
	public GameObject ExitDialog;

	public Text RewardCoin;

	public Image AdRewardImage;	//Receive reward panel

	public Button SettingBtn;
	public Button CloseBtn;
	public Button WatchAdBtn;

	//Control the information for successfully watching animation
	public bool isNumberJump;		//Open digital jump

	//The current number of coins shown in the watch ad successfully
	public static int score;

	//Show animation when watching ad successfully
	private float scoreView;

	void Start()
	{
		//Hide banner ads
		HSAD.instance.HideGoogleBanner();
		
		// The instance is assigned in Start, not Awake, so anything reading it earlier sees the
		// previous value or null.
		instance = this;

		dialogBg = moreGame.transform.Find("DialogBg").gameObject;

		Coins.text = ProfileManager.userProfile.Coins.ToString();

		SettingBtn.onClick.AddListener(GameSettings);
		EventTriggerListener.Get(SettingBtn.gameObject).onDown += ButtonClick;

		CloseBtn.onClick.AddListener(GoToCover);
		EventTriggerListener.Get(CloseBtn.gameObject).onDown += ButtonClick;

		//Listening to the click event of the "Watch Ad" button at the bottom to add coins
		WatchAdBtn.onClick.AddListener(ShowRewardAd);
		EventTriggerListener.Get(WatchAdBtn.gameObject).onDown += ButtonClick;
	}

	void Update () {

		//Modify the amount of stars
		Star.text = ProfileManager.userProfile.Star.ToString();

		if (isNumberJump) {
			NumberJumpAfterWatchAd();
		}

		// Escape closes the settings panel if it is open. Otherwise it opens the more-game dialog
		// when an ad picture exists, and the exit dialog when not.
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(SettingBg.parent.gameObject.activeSelf){
				SoundController.Sound.ButtonClick();
				SettingBg.parent.GetComponent<GameSettings>().Closed();
			}else{
				SoundController.Sound.ButtonClick();
				if(HSJsonManager.instance.IsAdPicExist()){
					moreGame.SetActive(true);
					dialogBg.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
				}else{
					ExitDialog.SetActive(true);
					ExitDialog.transform.Find("DialogBg").transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
				}
			}	
		}
	}

	/// <summary>
	/// SceneManager.LoadScene completes in the next frame, so setting LoadScene after the call
	/// still reaches the Loading scene in time.
	/// </summary>
	public void GoToCover(){
		SceneManager.LoadScene("Loading");
		Loading.LoadScene = "Cover";
	}

	public void GotoCover(){
		Loading.LoadScene = "Cover";
		SceneManager.LoadScene("Loading");
	}

	//////////////////////////////////////////////////////////////////////////////
	[ContextMenu("test")]
	public void test(){
		this.ShowWatchAdCompleted();
		GetJumpValue();
	}

	//Settings
	public void GameSettings(){

		SettingBg.parent.gameObject.SetActive(true);

		SettingBg.DOScale(Vector3.one,0.3f).SetEase(Ease.OutBack);
	}

	//scoreView starts from the current coins, score is the total after the reward
	public void GetJumpValue(){

		scoreView = ProfileManager.userProfile.Coins;

		// score is the target total: current coins + 100 + RandomCoin. For example, 500 coins with
		// a RandomCoin of 20 gives 620.
		score = 100 + ProfileManager.userProfile.RandomCoin + (int)scoreView;
	}

	//Implements animation when watching ads successfully
	public void NumberJumpAfterWatchAd(){

		// This relies on GetJumpValue having set scoreView and score. It only changes the label,
		// not the profile's coins.
		if (scoreView<score) {
			// The rate is score/2 per second, so 500 to 620 climbs at 310 per second and takes
			// about 0.4 seconds.
			scoreView += Time.deltaTime*score/2f;
		}else {

			scoreView = score;
			isNumberJump = false;

			SoundController.Sound.CloseCoinAdd();
		}

		Coins.text=FormatString((int)scoreView);
	}

	//String formatting
	public string FormatString(int numb)
	{
		// Digits are walked from right to left, with a comma after every third one except the
		// last. Example: 1234567 becomes "1,234,567".
		string numbs=numb+"";
		string temp=string.Empty;
		int date=0;
		for (int i = numbs.Length - 1;i >= 0;i--) { 
			date++;
			if (date%3==0&&date!=numbs.Length) {
				temp +=numbs[i]+",";
			}
			else
				temp += numbs[i];
		}
		string display=string.Empty;
		for (int a = temp.Length - 1;a >= 0;a--){
			display +=temp[a];
		}
		return display;

	}

	/// <summary>
	/// Display Rewards Ads
	/// </summary>
	public void ShowRewardAd(){
		
		if(HSAD.instance.IsRewardAdAvailable()){
			HSAD.instance.ShowHSRewardAd(3);
		}else{
			HSAD.instance.TooManyRequestToast();
		}
	}

	//Watch ad successfully, jump to show coins
	[ContextMenu("ShowWatchAdCompleted")]
	public void ShowWatchAdCompleted(){
		
		//Show reward amount
		int m_coin = 100 + ProfileManager.userProfile.RandomCoin;
		RewardCoin.text = m_coin.ToString();

		AdRewardImage.gameObject.SetActive(true);

		AdRewardImage.transform.DOScale(Vector3.one, 0.3f)
			.SetEase(Ease.OutBack)
			.OnComplete(()=>{
				// The last argument, true, ignores time scale, so the panel stays for 2 real
				// seconds even while the game is paused.
				DOVirtual.DelayedCall(2f, ()=>{
					AdRewardImage.transform.DOScale(new Vector3(0.5f,0.5f,0.5f), 0.3f)
						.SetEase(Ease.InBack)
						.OnComplete(()=>{

							SoundController.Sound.CoinAddReward();
							AdRewardImage.gameObject.SetActive(false);

							//Start counting
							isNumberJump = true;

							// The button is hidden once the payout animation ends.
							WatchAdBtn.gameObject.SetActive(false);

						});
				},true);
			});
	}
	//End

	private void ButtonClick(GameObject go){
		SoundController.Sound.ButtonClick();
	}
	
}
