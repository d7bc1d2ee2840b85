/*
 * Shop cell for one cell style. At start it reads the style's unlock flag from the profile, then
 * each frame it refreshes the price text and picks the lock, on or off sprite. Clicking a locked
 * style spends count coins if there are enough, saves the flag and shows the congratulations tip;
 * otherwise it shows the not-enough panel. Clicking an unlocked style makes it the selected style.
 * Classic is set unlocked and is never charged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class themeItem : MonoBehaviour {

	//Tips panel
	public GameObject tipsInfo;

	//sprite on and off
	public Sprite onSprite;
	public Sprite offSprite;

	//sprite lock sprite
	public Sprite LockSprite;

	//The lock image displayed
	public Image LockedImage;
	/// <summary>
	/// Price badge, shown only while a non-Classic style is still locked.
	/// </summary>
	public Image payCoins;

	//The style corresponding to each piece
	public SpriteStyle style;

	//Amount required
	public int count;

	//Price
	public Text pay;

	//The style used
	private SpriteStyle selectStyle;

	//Unlocked
	public bool isUnlock;

	//Select
	[SerializeField]
	private bool isSelect;

	/// <summary>
	/// GetData runs first so that RefreshUI sees the saved unlock flag rather than the inspector
	/// value of isUnlock.
	/// </summary>
	void Start () {

		//Initial reading data
		GetData(style);

		RefreshUI(style);
		
	}

	void Update () {

		//Constantly refresh my current price style
		pay.text = count.ToString();

		// Refreshing every frame lets this cell switch to its off sprite when another cell changes
		// SelectCellStyle, with no event wiring.
		RefreshUI(style);
		
	}

	//Pay to unlock
	public void OnUnlockClick(){

		SoundController.Sound.ButtonClick();

		//If the currently purchased sprite is in a lock state

		if (!isUnlock) {

			// Clicking a locked Classic cell does nothing.
			if (style == SpriteStyle.Classic) {

			}
			else if(ProfileManager.userProfile.Coins >= count)
			{
				//Pay gold
				ProfileManager.userProfile.Coins -= count;

				// Set before setData, which writes 1 or 0 from isUnlock.
				isUnlock = true;

				//存数据
				setData(style);

				// TipsInfo deactivates this panel when its animation ends, so it must be
				// reactivated before every show call.
				if(!tipsInfo.activeSelf){
					tipsInfo.SetActive(true);
				}
			
				tipsInfo.GetComponent<TipsInfo>().showCongratulationInfo();

			}else
			{
				//Insufficient resources pop up box

				if(!tipsInfo.activeSelf){
					tipsInfo.SetActive(true);
				}

				tipsInfo.GetComponent<TipsInfo>().showFailedbyGoods();
			}

		} else {
			// Unlocked styles are selected at no cost; the next Update shows the on sprite.
			ProfileManager.userProfile.SelectCellStyle = style;
		}

	}

	//Get data
	private void GetData(SpriteStyle style){

		switch(style){
			//Default style
			case SpriteStyle.Classic:
				isUnlock = true;
				break;
			case SpriteStyle.Gemstone:
				// Flags are ints: 0 means locked, and any other value means unlocked.
				if(ProfileManager.userProfile.UnlockGemstone == 0){
					isUnlock = false;
				}else{
					isUnlock = true;
				}
				break;
				case SpriteStyle.Candy:
				if(ProfileManager.userProfile.UnlockCandy == 0){
					isUnlock = false;
				}else{
					isUnlock = true;
				}
				break;
				case SpriteStyle.Spar:
				if(ProfileManager.userProfile.UnlockSpar == 0){
					isUnlock = false;
				}else{
					isUnlock = true;
				}
				break;
				case SpriteStyle.Emotion1:
				if(ProfileManager.userProfile.UnlockEmotion1 == 0){
					isUnlock = false;
				}else{
					isUnlock = true;
				}
				break;
				case SpriteStyle.Emotion2:
				if(ProfileManager.userProfile.UnlockEmotion2 == 0){
					isUnlock = false;
				}else{
					isUnlock = true;
				}
				break;
			// Other styles keep the isUnlock value set in the inspector.
			default:
				break;
		}
	}

	//Store data
	private void setData(SpriteStyle style){
		Debug.Log("here" + style + "isUnlock:" + isUnlock);
		switch(style){
			case SpriteStyle.Classic:
				break;
			case SpriteStyle.Gemstone:
				if(isUnlock){
					ProfileManager.userProfile.UnlockGemstone = 1;
				}else{
					ProfileManager.userProfile.UnlockGemstone = 0;
				}
				break;
			case SpriteStyle.Candy:
				if(isUnlock){
					ProfileManager.userProfile.UnlockCandy = 1;
				}else{
					ProfileManager.userProfile.UnlockCandy = 0;
				}
				break;
				case SpriteStyle.Spar:
				if(isUnlock){
					ProfileManager.userProfile.UnlockSpar = 1;
				}else{
					ProfileManager.userProfile.UnlockSpar = 0;
				}
				break;
				case SpriteStyle.Emotion1:
				if(isUnlock){
					ProfileManager.userProfile.UnlockEmotion1 = 1;
				}else{
					ProfileManager.userProfile.UnlockEmotion1 = 0;
				}
				break;
				case SpriteStyle.Emotion2:
				if(isUnlock){
					ProfileManager.userProfile.UnlockEmotion2 = 1;
				}else{
					ProfileManager.userProfile.UnlockEmotion2 = 0;
				}
				break;
			default:
				break;
		}
	}
	
	//Judge whether the selected style is used
	private void WhetherStyleIsUsed()
	{
		//Get the used style

		selectStyle = ProfileManager.userProfile.SelectCellStyle;
		// A locked style is never shown as selected, even if the profile names it.
		if (isUnlock) {
			if (selectStyle == this.style) {
				isSelect = true;
			} else {
				isSelect = false;
			}
		} else {
			isSelect = false;
		}

	}

	//Refresh the UI
	private void RefreshUI(SpriteStyle style)
	{
		WhetherStyleIsUsed();

		if (style == SpriteStyle.Classic) {
			payCoins.gameObject.SetActive(false);
			if (isUnlock) {

				if (isSelect) {
					LockedImage.overrideSprite = onSprite;
				} else {
					LockedImage.overrideSprite = offSprite;
				}

			} else {
				LockedImage.overrideSprite = LockSprite;
			}
		}
		else if (isUnlock) {
			payCoins.gameObject.SetActive(false);

			if (isSelect) {
				LockedImage.overrideSprite = onSprite;
			} else {
				LockedImage.overrideSprite = offSprite;
			}
		} 
		else {
			LockedImage.overrideSprite = LockSprite;
			payCoins.gameObject.SetActive(true);

		}

	}

}
