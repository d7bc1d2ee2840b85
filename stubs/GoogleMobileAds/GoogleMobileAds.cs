// Plain stand-in for the AdMob plug-in (GoogleMobileAds.Api): the banner and interstitial never
// fill, so no callback runs and IsLoaded stays false; what the banner is asked to do is printed.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize { SmartBanner, Banner }
    public enum AdPosition { Bottom, Top }
    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() { return new AdRequest(); } }
    }

    public class BannerView
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public BannerView(string adUnitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { Console.WriteLine("ad: banner requested"); }
        public void Show() { Console.WriteLine("ad: banner shown"); }
        public void Hide() { Console.WriteLine("ad: banner hidden"); }
        public void Destroy() { Console.WriteLine("ad: banner destroyed"); }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) { }
        public bool IsLoaded() { return false; }
        public void Show() { }
    }
}
