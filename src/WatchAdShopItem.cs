using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shop button that shows a reward ad with argument 0, or the too-many-requests toast when no ad is
/// available.
/// </summary>
public class WatchAdShopItem : MonoBehaviour {

	//play video 
	public Button watchAd;

	// Use this for initialization
	void Start ()
    {
        //Play Video
        watchAd.onClick.AddListener(WatchAdToGetTips);
	}

    //Button sound effects
    void OnButtonCloick(GameObject go)
    {
        SoundController.Sound.ButtonClick();
    }

    //Watch ad to get tips
    void WatchAdToGetTips()
    {
        //Sound
        SoundController.Sound.ButtonClick();

        //show reward ad
        if(HSAD.instance.IsRewardAdAvailable()){
            HSAD.instance.ShowHSRewardAd(0);
        }else{
            HSAD.instance.TooManyRequestToast();
        }

        
    }
}
