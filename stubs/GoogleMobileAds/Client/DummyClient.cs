// Stand-in for the Google Mobile Ads plugin's platform client (GoogleMobileAds.Common): one client for
// banners and interstitials with no ad service behind it. No ad ever loads, so IsLoaded is false and
// no event is raised. Compiled into the Game assembly, beside the interfaces it implements.
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public class DummyClient : IBannerClient, IInterstitialClient
    {
        // Nothing is ever raised, so handlers are not kept.
        public event EventHandler<EventArgs> OnAdLoaded { add { } remove { } }
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<EventArgs> OnAdOpening { add { } remove { } }
        public event EventHandler<EventArgs> OnAdClosed { add { } remove { } }
        public event EventHandler<EventArgs> OnAdLeavingApplication { add { } remove { } }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void CreateBannerView(string adUnitId, AdSize adSize, int x, int y) { }
        public void LoadAd(AdRequest request) { }
        public void ShowBannerView() { }
        public void HideBannerView() { }
        public void DestroyBannerView() { }

        public void CreateInterstitialAd(string adUnitId) { }
        public bool IsLoaded() { return false; }
        public void ShowInterstitial() { }
        public void DestroyInterstitial() { }
    }
}
