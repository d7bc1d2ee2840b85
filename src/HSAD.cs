/*
 * Singleton that sets up AdMob, Vungle and AppLovin, shows banners, interstitials and rewarded
 * videos, and grants in-game rewards when a rewarded ad finishes. Callers pick a reward by setting
 * callBackIndex, usually through ShowHSRewardAd, which shows the first ready network in
 * incentivizedAdNameList order. Finish callbacks from Unity Ads (HandleShowResult), Vungle
 * (initializeEventHandlers) and AppLovin (ApplovinListener) each read callBackIndex and apply the
 * same reward table to ProfileManager.userProfile. Interstitials fall back from AdMob to AppLovin
 * to a bundled prefab, and AdMob interstitials reload themselves after closing or failing.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.Advertisements;
using System.Linq;
using I2.Loc;

public class HSAD : MonoBehaviour
{
    private string AndroidGoogleBannerID = "YOUR_ADMOB_ANDROID_BANNER_ID";

    private string IosGoogleBannerId = "YOUR_ADMOB_IOS_BANNER_ID";

    private string AndroidInterstisalID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
    private string IosInterstisalId = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";

    private string AndroidVungleId = "YOUR_VUNGLE_ANDROID_APP_ID";
    private string IosVungleId = "ios_app_id";

    public static HSAD instance;

    /// <summary>
    /// The order sets rewarded-ad priority: ShowHSRewardAd tries Unity Ads, then AppLovin, then
    /// Vungle. Every name check in this class compares against these exact strings.
    /// </summary>
    private readonly string[] incentivizedAdNameList = { "UnityAds", "ApplovinAds", "VungleAds" };

    /// <summary>
    /// Selects the reward granted when a rewarded ad finishes: 0 adds a tip, 1 to 5 add 90 to 110
    /// coins and notify a specific screen, and other values grant nothing. It is read only when the
    /// finish callback arrives, so it must be set before the ad is shown.
    /// </summary>
    public int callBackIndex = 0;

    /// <summary>
    /// Filled in InitVungleAd; only element 0 is ever played or checked, so Start must have run
    /// before any Vungle call.
    /// </summary>
    private List<string> placementIdList;
    #region Admob
    // It's about admod
    private InterstitialAd interstitial;
    /// <summary>
    /// Built once in InitInterstitialAd and reused for every interstitial reload and for banner
    /// retries after a failed load.
    /// </summary>
    private AdRequest request;
    #endregion
    [HideInInspector]
    public GoogleAnalyticsV3 googleAnaltyics;
    private BannerView bannerView;

    private void Awake()
    {
        // The first instance becomes the global one and survives scene loads; later copies destroy
        // their own GameObject, so only one HSAD exists across scenes.
        if (instance == null)
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }

        else if (instance != this)
            Destroy(transform.gameObject);

    }

    //负责所有广告的初始化
    private void Start()
    {
        // Requires a GameObject named GAv3 carrying GoogleAnalyticsV3; GameObject.Find returns
        // null otherwise, and GetComponent then throws, which stops the ad setup below.
        googleAnaltyics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
        //初始化Vungle
        InitVungleAd();
        //初始化Admob
        InitInterstitialAd();
        //初始化Applovin
        InitApplovin();
    }

    //初始化Applovin
    private void InitApplovin()
    {
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();
        AppLovin.PreloadInterstitial();
        // Names the GameObject the AppLovin plugin reports events to; ApplovinListener's handler
        // receives them only if it is attached to an object with this name.
        AppLovin.SetUnityAdListener("ApplovinRewardAd");
        Debug.Log("初始化Applovin");
    }

    //初始化Vungle广告
    private void InitVungleAd()
    {
        Debug.Log("InitVungleAd");
        var placements = new Dictionary<string, bool>
        {
            { "YOUR_VUNGLE_PLACEMENT_ID", false }
        };

        // Keys are copied to an array for Vungle.init and to a list for later lookups; the bool
        // values are not read.
        string[] placementArray = new string[placements.Keys.Count];
        placements.Keys.CopyTo(placementArray, 0);

        placementIdList = new List<string>(placements.Keys);

        Vungle.init(AndroidVungleId, placementArray);
        // Subscribes the reward handler; each extra call adds another subscription, and each
        // subscription grants the reward.
        initializeEventHandlers();
    }

    /// <summary>
    /// 请求Banner广告
    /// </summary>
    public void RequestBanner()
    {
        string bannerId = AndroidGoogleBannerID;
        // An existing banner is destroyed before a new one is made, so repeated calls keep only
        // one banner alive.
        if (null != bannerView)
        {
            bannerView.Destroy();
        }
        // Uses the Android banner ID on any platform; SmartBanner spans the screen width and sits
        // at the bottom.
        bannerView = new BannerView(bannerId, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
        bannerView.OnAdFailedToLoad += bannerViewAdFailedToLoad;

        AdRequest bannerRequest = new AdRequest.Builder().Build();
        bannerView.LoadAd(bannerRequest);
    }

    /// <summary>
    /// Retries with the shared request from InitInterstitialAd, so that method must have run first;
    /// each failed load triggers another retry.
    /// </summary>
    private void bannerViewAdFailedToLoad(object sender, System.EventArgs args)
    {
        bannerView.LoadAd(request);
    }


    /// <summary>
    /// 请求插屏广告
    /// </summary>
    public void InitInterstitialAd()
    {
        string adUnitId = AndroidInterstisalID;
        // The close and failure handlers reload this same object through RequestAd, which keeps an
        // interstitial queued.
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailed;

        request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Closing an AdMob interstitial shows the GameOver rating prompt before reloading, so
        // GameOver.insance must exist whenever an interstitial is shown.
        GameOver.insance.ShowFiveStarParise();
        RequestAd();
    }
    public void HandleInterstitialFailed(object sender, AdFailedToLoadEventArgs args)
    {
        RequestAd();
    }
    public void RequestAd()
    {
        interstitial.LoadAd(request);
    }

    public void ShowApplovinInterstitial()
    {
        if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }
    }
    public void ShowApplovinRewardAd()
    {
        // Analytics are logged and the ad is shown only if AppLovin reports a rewarded ad ready;
        // otherwise nothing happens.
        Debug.Log("AppLovinIsreally:" + AppLovin.IsIncentInterstitialReady());
        if (AppLovin.IsIncentInterstitialReady())
        {
            googleAnaltyics.LogEvent(new EventHitBuilder()
            .SetEventCategory(Application.identifier)
            .SetEventAction("watchIncentivizedAd")
            .SetEventLabel("ApplovinAds"));
            AppLovin.ShowRewardedInterstitial();
        }
    }

    public void ShowInterstitialAd()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }


    public void ShowHSRewardAd(int num)
    {
        // Set before any show so the finish callback knows the reward; it is updated even when no
        // network is ready and nothing is shown.
        this.callBackIndex = num;
        string[] adNames = incentivizedAdNameList;
        // Shows at most one ad: the first ready network in priority order.
        foreach (string adName in adNames)
        {
            if (IsReawardAdLoaded(adName))
            {
                ShowRewardByAdName(adName);
                Debug.Log("adName:" + adName);
                break;
            }
        }
    }

    public bool IsRewardAdAvailable()
    {
        string[] adNames = incentivizedAdNameList;
        foreach (string adName in adNames)
        {
            if (IsReawardAdLoaded(adName))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Names outside incentivizedAdNameList return false; each known name maps to its own network's
    /// readiness check.
    /// </summary>
    public bool IsReawardAdLoaded(string adname)
    {
        bool result = false;
        if (incentivizedAdNameList.Contains(adname))
        {
            if (adname == "UnityAds" && Advertisement.IsReady("rewardedVideo"))
            {
                result = true;
            }
            if (adname == "ApplovinAds" && AppLovin.IsIncentInterstitialReady())
            {
                result = true;
            }
            if (adname == "VungleAds" && VungleADIsReally())
            {
                result = true;
            }
        }
        return result;
    }
    private void ShowRewardByAdName(string AdName)
    {
        if (incentivizedAdNameList.Contains(AdName))
        {
            if (AdName == "UnityAds")
            {
                ShowUnityRewardAD();
            }
            else if (AdName == "ApplovinAds")
            {
                ShowApplovinRewardAd();
            }
            else if (AdName == "VungleAds")
            {
                ShowVungleRewardAd();
            }
        }
    }


    public void ShowInterstitialad()
    {

        // Fallback chain: AdMob first, with an analytics event, then a preloaded AppLovin
        // interstitial, then the in-game SelfAd prefab loaded from Resources.
        if (interstitial.IsLoaded())
        {
            googleAnaltyics.LogEvent(new EventHitBuilder()
                        .SetEventCategory(Application.identifier)
                        .SetEventAction("showAdMobFullscreenAd")
                        .SetEventLabel("gamePass"));
            interstitial.Show();
        }
        else if (AppLovin.HasPreloadedInterstitial())
        {
            AppLovin.ShowInterstitial();
        }
        else
        {
            GameObject InterstitialAd = Instantiate(Resources.Load("SelfAd")) as GameObject;
            // Needs an active GameObject named Canvas with a Canvas component; passing false to
            // SetParent keeps the prefab's local layout under the canvas.
            Canvas canvsa = GameObject.Find("Canvas").GetComponent<Canvas>();
            InterstitialAd.transform.SetParent(canvsa.transform, false);
            InterstitialAd.SetActive(true);
            InterstitialAd.transform.Find("DialogBg").transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        }
    }


    public void ShowVungleRewardAd()
    {
        // No readiness check here; ShowHSRewardAd calls this only after VungleADIsReally returns
        // true, but direct callers bypass that check.
        googleAnaltyics.LogEvent(new EventHitBuilder()
            .SetEventCategory(Application.identifier)
            .SetEventAction("watchIncentivizedAd")
            .SetEventLabel("VungleAds"));
        Vungle.playAd(placementIdList[0]);
    }


    public void ShowUnityRewardAD()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            googleAnaltyics.LogEvent(new EventHitBuilder()
                .SetEventCategory(Application.identifier)
                .SetEventAction("watchIncentivizedAd")
                .SetEventLabel("UnityAds"));
            // HandleShowResult receives the outcome and grants the reward only on
            // ShowResult.Finished.
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// It's about admob interstitial
    /// Returns true (YES) if the InterstitialAdd is loaded. Otherwise false (NO).
    /// </summary>
    public bool InterstitialAdIsReally()
    {
        return interstitial.IsLoaded();
    }

    /// <summary>
    /// Hide, DestoryBanner and ShowBanner act on the banner created by RequestBanner, which must
    /// have run first.
    /// </summary>
    public void HideGoogleBanner()
    {
        bannerView.Hide();
    }

    public void DestoryBanner()
    {
        bannerView.Destroy();
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }


    void initializeEventHandlers()
    {
        // Rewards any finished Vungle ad without reading the placement ID or args. This switch
        // matches the Unity and AppLovin handlers, so a reward change must be made in all three.
        Vungle.onAdFinishedEvent += (placementID, args) =>
        {
            HSGooglePlayServices.instance.WatchRewardAdMission();
            switch (callBackIndex)
            {
                case 0:
                    ProfileManager.userProfile.Tips++;
                    ShowWatchAdTipsInfo();
                    break;

                case 1:
                    // The bonus is -10 to 10 because the int overload excludes 11; for example, a
                    // bonus of 4 adds 104 coins and stores 4 in RandomCoin.
                    int bonus1 = UnityEngine.Random.Range(-10, 11);
                    ProfileManager.userProfile.RandomCoin = bonus1;
                    ProfileManager.userProfile.Coins += 100 + bonus1;
                    TipsInfo.instance.ClosedFailedGoods();
                    TipsInfo.instance.showAddCoin();
                    break;

                case 2:
                    int bonus2 = UnityEngine.Random.Range(-10, 11);
                    ProfileManager.userProfile.RandomCoin = bonus2;
                    LevelSelect.instance.GetJumpValue();
                    ProfileManager.userProfile.Coins += 100 + bonus2;
                    LevelSelect.instance.ShowWatchAdCompleted();
                    break;
                case 3:
                    int bonus3 = UnityEngine.Random.Range(-10, 11);
                    ProfileManager.userProfile.RandomCoin = bonus3;
                    TaskSettings.instance.GetJumpValue();
                    ProfileManager.userProfile.Coins += 100 + bonus3;
                    TaskSettings.instance.ShowWatchAdCompleted();
                    break;
                case 4:
                    int bonus4 = UnityEngine.Random.Range(-10, 11);
                    ProfileManager.userProfile.RandomCoin = bonus4;
                    ProfileManager.userProfile.Coins += 100 + bonus4;
                    GameOver.insance.ShowWatchAdCompleted();
                    GameOver.insance.GetJumpValue();
                    break;
                case 5:
                    int bonus5 = UnityEngine.Random.Range(-10, 11);
                    ProfileManager.userProfile.RandomCoin = bonus5;
                    ProfileManager.userProfile.Coins += 100 + bonus5;
                    GameOverDailyTask.instance.ShowWatchAdCompleted();
                    GameOverDailyTask.instance.GetJumpValue();
                    break;
            }


        };
    }

    //处理Unity广告结果
    private void HandleShowResult(ShowResult result)
    {
        // Only Finished grants anything; skipped and failed ads give no reward, and callBackIndex
        // 6 is listed explicitly as giving no reward.
        switch (result)
        {
            case ShowResult.Finished:
                HSGooglePlayServices.instance.WatchRewardAdMission();
                switch (callBackIndex)
                {
                    case 0:
                        ProfileManager.userProfile.Tips++;
                        ShowWatchAdTipsInfo();
                        break;

                    case 1:
                        int bonus1 = UnityEngine.Random.Range(-10, 11);
                        ProfileManager.userProfile.RandomCoin = bonus1;
                        ProfileManager.userProfile.Coins += 100 + bonus1;
                        TipsInfo.instance.ClosedFailedGoods();
                        TipsInfo.instance.showAddCoin();
                        break;

                    case 2:
                        int bonus2 = UnityEngine.Random.Range(-10, 11);
                        ProfileManager.userProfile.RandomCoin = bonus2;
                        LevelSelect.instance.GetJumpValue();
                        ProfileManager.userProfile.Coins += 100 + bonus2;
                        LevelSelect.instance.ShowWatchAdCompleted();
                        break;
                    case 3:
                        int bonus3 = UnityEngine.Random.Range(-10, 11);
                        ProfileManager.userProfile.RandomCoin = bonus3;
                        TaskSettings.instance.GetJumpValue();
                        ProfileManager.userProfile.Coins += 100 + bonus3;
                        TaskSettings.instance.ShowWatchAdCompleted();
                        break;
                    case 4:
                        int bonus4 = UnityEngine.Random.Range(-10, 11);
                        ProfileManager.userProfile.RandomCoin = bonus4;
                        ProfileManager.userProfile.Coins += 100 + bonus4;
                        GameOver.insance.ShowWatchAdCompleted();
                        GameOver.insance.GetJumpValue();
                        break;
                    case 5:
                        int bonus5 = UnityEngine.Random.Range(-10, 11);
                        ProfileManager.userProfile.RandomCoin = bonus5;
                        ProfileManager.userProfile.Coins += 100 + bonus5;
                        GameOverDailyTask.instance.ShowWatchAdCompleted();
                        GameOverDailyTask.instance.GetJumpValue();
                        break;
                    case 6:
                        break;
                }
                break;
            case ShowResult.Skipped:
                Debug.Log("ad Skipped");
                break;
            case ShowResult.Failed:
                break;
        }
    }


    /// <summary>
    /// The Vungle ADS is really
    /// </summary>
    /// <returns><c>true</c>, if Ad Is really was vungled, <c>false</c> otherwise.</returns>
    public bool VungleADIsReally()
    {
        // Checks the first placement from InitVungleAd; placementIdList is null until Start has
        // run.
        return Vungle.isAdvertAvailable(placementIdList[0]);
    }

    public void ShowWatchAdTipsInfo()
    {
        // Pops up WatchAdTipInfo: it is centered, scaled up in 0.3 s, held for 2 s, shrunk to half
        // size in 0.3 s, then snapped to zero scale, about 2.6 s in all. The object must be
        // active, because GameObject.Find skips inactive objects.
        GameObject AdRewardImage = GameObject.Find("WatchAdTipInfo");
        AdRewardImage.transform.localPosition = Vector3.zero;
        AdRewardImage.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
          {

              DOVirtual.DelayedCall(2f, () =>
              {
                  AdRewardImage.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f).SetEase(Ease.InBack).OnComplete(() =>
                  {
                      AdRewardImage.transform.localScale = Vector3.zero;
                  });

              });
          });


    }

    //Tost一个Java请求次数过多
    public void TooManyRequestToast()
    {
        // instantiate the activity
        AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // Gets the current Android Activity through UnityPlayer, so this works only on Android.
        AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass Toast = new AndroidJavaClass("android.widget.Toast");

        AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
        // The Toast must be created on the Android UI thread, so the call is posted with
        // runOnUiThread; LENGTH_SHORT is read from the Java class.
        activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
        {
            Toast.CallStatic<AndroidJavaObject>("makeText", context, "Request too many times, please try again later", Toast.GetStatic<int>("LENGTH_SHORT")).Call("show");
        }));
    }

}
