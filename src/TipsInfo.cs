using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Pop-up container. Each show method enables its own panel, and the congratulation and add-coin
/// panels also disable this whole object when they finish.
/// </summary>
public class TipsInfo : MonoBehaviour {

	//Congratulations prompt
	public GameObject congratulationInfo;

	//Unable to complete task panel
	public GameObject failedByGoods;

	//Title information for successfully adding coins
	public GameObject addCoinInfo;

	public static TipsInfo instance;

	//Text in addCoinInfo that displays the amount of coins
	public Text ShowText;

	//watchAd
	public Button watchAd;

	void Awake()
	{
		// This is assigned in Awake with no duplicate check, so the last TipsInfo to wake wins.
		instance = this;
	}

	//Closed not completed the task
	public void ClosedFailedGoods()
	{
		Debug.Log("点击关闭");
		failedByGoods.SetActive(false);
		// The scale is reset to zero so the next showFailedbyGoods grows the panel from nothing.
		failedByGoods.transform.localScale = Vector3.zero;
	}

	//watchAd
	public void WatchAd()
	{
		//显示reward ad

		if (HSAD.instance.IsRewardAdAvailable()) {
			HSAD.instance.ShowHSRewardAd(1);
		}else{
			HSAD.instance.TooManyRequestToast();
		}
	}

	//Show the unlocking style congratulation information panel
	public void showCongratulationInfo()
	{
		congratulationInfo.SetActive(true);

		// The panel grows to 0.9, stays for 1 unscaled second, then shrinks and hides itself
		// together with this object.
		congratulationInfo.transform.DOScale(new Vector3(0.9f,0.9f,1), 0.3f)
			.SetEase(Ease.OutBack)
			.OnComplete(()=>{
				DOVirtual.DelayedCall(1f, ()=>{
					congratulationInfo.transform.DOScale(Vector3.zero, 0.3f)
						.SetEase(Ease.InBack)
						.OnComplete(()=>{
							congratulationInfo.SetActive(false);
							this.gameObject.SetActive(false);
						});
				},true);
			});
	}

	//Show failedColor
	public void showFailedbyGoods()
	{
		failedByGoods.SetActive(true);
		failedByGoods.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
	}

	//Show add coins panel
	public void showAddCoin()
	{
		// The same 100 + RandomCoin formula as TaskSettings. It only sets the label.
		int m_coin = 100 + ProfileManager.userProfile.RandomCoin;
		ShowText.text = m_coin.ToString();

		if (!addCoinInfo.activeSelf) {
			addCoinInfo.SetActive(true);
		}

		addCoinInfo.transform.DOScale(new Vector3(0.667f,0.667f, 0.667f), 0.3f)
			.SetEase(Ease.OutBack)
			.OnComplete(()=>{
				DOVirtual.DelayedCall(1.5f, ()=>{
					addCoinInfo.transform.DOScale(Vector3.zero, 0.3f)
						.SetEase(Ease.InBack)
						.OnComplete(()=>{
							addCoinInfo.SetActive(false);
							this.gameObject.SetActive(false);
						});
				},true);
			});

	}
}
