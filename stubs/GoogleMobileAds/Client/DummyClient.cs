// Stand-in for the Google Mobile Ads plugin's platform client (GoogleMobileAds.Common): one client for
// banners and interstitials with no ad service behind it. No ad ever loads, so IsLoaded is false and
// no event is raised; each other call is logged, as the device would get it. Compiled into the Game
// assembly, beside the interfaces it implements.
using System;
using GoogleMobileAds.Api;
using UnityEngine;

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

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) { Debug.Log("Ads: CreateBannerView(" + adUnitId + ", " + position + ")"); }
        public void CreateBannerView(string adUnitId, AdSize adSize, int x, int y) { Debug.Log("Ads: CreateBannerView(" + adUnitId + ", " + x + ", " + y + ")"); }
        public void LoadAd(AdRequest request) { Debug.Log("Ads: LoadAd()"); }
        public void ShowBannerView() { Debug.Log("Ads: ShowBannerView()"); }
        public void HideBannerView() { Debug.Log("Ads: HideBannerView()"); }
        public void DestroyBannerView() { Debug.Log("Ads: DestroyBannerView()"); }

        public void CreateInterstitialAd(string adUnitId) { Debug.Log("Ads: CreateInterstitialAd(" + adUnitId + ")"); }
        public bool IsLoaded() { return false; }
        public void ShowInterstitial() { Debug.Log("Ads: ShowInterstitial()"); }
        public void DestroyInterstitial() { Debug.Log("Ads: DestroyInterstitial()"); }
    }
}
