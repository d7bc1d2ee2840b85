using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.IO;

public class MoreGame : MonoBehaviour
{

    public Image LargeImage;

    public Button exitBtn;

    public Button googlePlayBtn;

    public Button cancelBtn;

    public Button largeBrn;


    public GoogleAnalyticsV3 googleAnaltyics;

    private Sprite adSprite;

    void Start()
    { 
        googleAnaltyics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
        exitBtn.onClick.AddListener(ExitGame);
        EventTriggerListener.Get(exitBtn.gameObject).onDown += OnButtonCloick;

        googlePlayBtn.onClick.AddListener(GoToGooglePlay);
        EventTriggerListener.Get(googlePlayBtn.gameObject).onDown += OnButtonCloick;

        largeBrn.onClick.AddListener(GoToGooglePlay);
        EventTriggerListener.Get(largeBrn.gameObject).onDown += OnButtonCloick;

        cancelBtn.onClick.AddListener(Cancel);
        EventTriggerListener.Get(cancelBtn.gameObject).onDown += OnButtonCloick;

    }

    void OnEnable()
    {

        if (HSJsonManager.instance.adNameList != null)
        {
            if (HSJsonManager.instance.NotInstalledIDs.Count > 0)
            {
                if (HSJsonManager.instance.AdNowIndex < HSJsonManager.instance.NotInstalledIDs.Count)
                {
                    int randomADId = HSJsonManager.instance.NotInstalledIDs[HSJsonManager.instance.AdNowIndex];
                    //显示内置广告图
                    string AdPicPath = HSJsonManager.instance.AdPicSavePath + HSJsonManager.instance.adNameList[randomADId] + ".bin";
                    ShowAdPic(AdPicPath);

                } 
            }
            else
            {
                Application.OpenURL("http://portal.example");
            }
        }
    }
    void OnDisable()
    {
        HSJsonManager.instance.AdNowIndex++;
        //当本地广告图显示完了之后显示下一个广告
        if (HSJsonManager.instance.AdNowIndex >= HSJsonManager.instance.NotInstalledIDs.Count)
        {
            HSJsonManager.instance.AdNowIndex = 0;
        }
    }

    private void ShowAdPic(string path)
    {
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
        fileStream.Seek(0, SeekOrigin.Begin);
        byte[] bt = new byte[fileStream.Length];
        fileStream.Read(bt, 0, (int)fileStream.Length);
        fileStream.Close();
        fileStream.Dispose();
        // The picture made for the last opening is released before a new one is made.
        if (adSprite != null)
        {
            Destroy(adSprite.texture);
            Destroy(adSprite);
        }
        Texture2D texture = new Texture2D(640, 360);
        texture.LoadImage(bt);
        adSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2());
        LargeImage.GetComponent<Image>().overrideSprite = adSprite;
    }



    //-------退出游戏-------
    public void ExitGame()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }
    public void GoToGooglePlay()
    {
        if (HSJsonManager.instance.AdNowIndex >= HSJsonManager.instance.NotInstalledIDs.Count)
        {
            return;
        }
        int randomADId = HSJsonManager.instance.NotInstalledIDs[HSJsonManager.instance.AdNowIndex];//获取当前广告的ID
        string adURL = HSJsonManager.instance.targetUrlList[randomADId];//获取当前广告的url
        googleAnaltyics.LogEvent(new EventHitBuilder()
        .SetEventCategory(Application.identifier)
        .SetEventAction("getItOnGooglePlay")
        .SetEventLabel(adURL));
#if UNITY_ANDROID
        ForceOpenGooglePlayStore(adURL);
#else
        Application.OpenURL(adURL);
#endif
    }
    void OnButtonCloick(GameObject go)
    {
        SoundController.Sound.ButtonClick();

    }

    public void Cancel()
    {
        transform.Find("DialogBg").DOScale(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            transform.gameObject.SetActive(false);
        });
    }

    public static void OpenMarketPackage(string appPkg)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        // 设置 Intent 动作
        intentObject.Call<AndroidJavaObject>(
            "setAction", intentClass.GetStatic<string>("ACTION_VIEW")
        );

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject =
            uriClass.CallStatic<AndroidJavaObject>(
                "parse", "market://details?id=" + appPkg
            );

        // 设置 Data
        intentObject.Call<AndroidJavaObject>("setData", uriObject);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intentObject);
    }
    private void ForceOpenGooglePlayStore(string adURL)
    {
        //实例化一个对象，@"com.unity3d.player.UnityPlayer"是unity的固定写法 其实就是java->Class.forname("com.unity3d.player.UnityPlayer")
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        bool flag = jo.CallStatic<bool>("getItOnGooglePlay", jo, adURL);
        if (!flag)
        {
            Application.OpenURL(adURL);
        }
    }
}
