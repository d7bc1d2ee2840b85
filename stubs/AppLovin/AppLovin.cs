// Plain stand-in for the AppLovin plug-in: one rewarded video from launch, whose reward is sent to
// the listener object as REWARDAPPROVEDINFO|amount|currency then HIDDENREWARDED; the next video is
// ready 30 s of game time after LoadRewardedInterstitial, the interstitial 30 s after PreloadInterstitial.
using System;
using UnityEngine;

public static class AppLovin
{
    static float rewardedReadyAt, interstitialReadyAt = float.MaxValue;
    static bool rewardedLoading = true, interstitialLoading;
    static string listener;

    public static void InitializeSdk() { Console.WriteLine("ad: AppLovin initialised"); }
    public static void SetUnityAdListener(string gameObjectName) { listener = gameObjectName; }
    public static void LoadRewardedInterstitial()
    {
        if (rewardedLoading) return;
        rewardedLoading = true;
        rewardedReadyAt = Time.time + 30;
    }
    public static bool IsIncentInterstitialReady() { return rewardedLoading && Time.time >= rewardedReadyAt; }
    public static void ShowRewardedInterstitial()
    {
        if (!IsIncentInterstitialReady()) return;
        rewardedLoading = false;
        Console.WriteLine("ad: AppLovin rewarded video");
        GameObject target = GameObject.Find(listener);
        if (target == null) return;
        target.SendMessage("onAppLovinEventReceived", "REWARDAPPROVEDINFO|1|coins");
        target.SendMessage("onAppLovinEventReceived", "HIDDENREWARDED");
    }
    public static void PreloadInterstitial()
    {
        if (interstitialLoading) return;
        interstitialLoading = true;
        interstitialReadyAt = Time.time + 30;
    }
    public static bool HasPreloadedInterstitial() { return interstitialLoading && Time.time >= interstitialReadyAt; }
    public static void ShowInterstitial()
    {
        if (!HasPreloadedInterstitial()) return;
        interstitialLoading = false;
        Console.WriteLine("ad: AppLovin interstitial");
    }
}
