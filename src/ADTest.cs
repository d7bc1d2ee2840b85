/*
 * Forwards UI button calls to the HSAD and HSGooglePlayServices singletons so each ad network, the
 * banner and the leaderboard can be triggered by hand; nothing is stored here, and each method
 * needs the matching singleton to exist.
 */
using UnityEngine;
using I2.Loc;

public class ADTest : MonoBehaviour
{
    //随机插屏广告
    public void ShowInterstitialad()
    {
        HSAD.instance.ShowInterstitialad();
    }

    //Applovin插屏广告
    public void ShowApplovinInterstitial()
    {
        HSAD.instance.ShowApplovinInterstitial();
    }

    //显示Unity激励视频
    public void ShowUnityRewardAD()
    {
        HSAD.instance.ShowUnityRewardAD();
    }

    //显示Applovin激励视频
    public void ShowApplovinRewardAd()
    {
        HSAD.instance.ShowApplovinRewardAd();
    }

    //显示Vungle激励视频
    public void ShowVungleRewardAd()
    {
        HSAD.instance.ShowVungleRewardAd();
    }
    public void ShowHSRewardAd()
    {
        // Index 6 matches no rewarding case in any of the reward handlers, so a watched ad grants
        // nothing.
        HSAD.instance.ShowHSRewardAd(6);
    }
    //显示Banner广告
    public void ShowGoogleBanner()
    {
        HSAD.instance.RequestBanner();
    }

    public void HideGoogleBanner()
    {
        HSAD.instance.HideGoogleBanner();
    }
    public void ShowAchievement()
    {
    }
    public void ShowLoadBord()
    {
        HSGooglePlayServices.instance.ShowLeaderbords();
    }
}
