/*
 * Runs the rating dialog. Both buttons play a click sound on press; the store button opens this
 * app's Google Play page and sets IsFirstGiveParise to 1. Cancel shrinks the dialog background and
 * then deactivates the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FiveStarPraise : MonoBehaviour {

    public Button CancelBtn;
    public Button GooglePlayBtn;

    // Use this for initialization
    void Start () {
        GooglePlayBtn.onClick.AddListener (GotoGooglePlay);
        EventTriggerListener.Get (GooglePlayBtn.gameObject).onDown += OnButtonClick;

        CancelBtn.onClick.AddListener (Cancel);
        EventTriggerListener.Get (CancelBtn.gameObject).onDown += OnButtonClick;
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void OnButtonClick(GameObject go)
    {
        SoundController.Sound.ButtonClick ();
    }

    public void GotoGooglePlay()
    {
        // The URL is built from Application.identifier, so it always points at this app's own
        // listing.
        string adURL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        ForceOpenGooglePlayStore (adURL);

        ProfileManager.userProfile.IsFirstGiveParise = 1;
    }

    public void Cancel()
    {
        // The dialog is deactivated only in OnComplete, after the 0.3 second shrink finishes.
        transform.Find ("DialogBg").DOScale (new Vector3 (0f, 0f, 0f), 0.3f).SetEase (Ease.InBack).OnComplete (() => {
            transform.gameObject.SetActive (false);
        });
    }

    private void ForceOpenGooglePlayStore(string adURL)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        bool result = currentActivity.CallStatic<bool>("getItOnGooglePlay", currentActivity, adURL);
        if (false == result) {
            Application.OpenURL(adURL);
        }
    }
}
