using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// The AdMob banner that menus show at the bottom of the screen, and the interstitial shown
/// between retries. Nothing is shown while Persistent.disableAds is set.
/// </summary>
public static class AdHandler {
	const string bannerUnitId = "banner";
	const string interstitialUnitId = "interstitial";
	
	static IBannerClient banner;
	static IInterstitialClient interstitial;
	
	/// <summary>
	/// Shows the banner, asking for one first if there is none.
	/// </summary>
	public static void showAdvert() {
		if(Persistent.disableAds) {
			return;
		}
		if(banner == null) {
			requestBanner();
		}
		banner.ShowBannerView();
	}
	
	/// <summary>
	/// Hides the banner. destroyBanner throws it away, so the next menu gets a fresh one (as when a
	/// level is cleared); requestNextBanner asks for that next one now and keeps it hidden. The back
	/// screen passes false, false: it only hides the banner until the menu below comes back.
	/// </summary>
	public static void hideAdvert(bool destroyBanner = true, bool requestNextBanner = true) {
		if(banner == null) {
			return;
		}
		banner.HideBannerView();
		if(destroyBanner) {
			banner.DestroyBannerView();
			banner = null;
			if(requestNextBanner && !Persistent.disableAds) {
				requestBanner();
				banner.HideBannerView();
			}
		}
	}
	
	static void requestBanner() {
		banner = new DummyClient();
		banner.CreateBannerView(bannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		banner.LoadAd(new AdRequest.Builder().Build());
	}
	
	/// <summary>
	/// Shows the interstitial if one has loaded. The first call asks for one; closing it asks for
	/// the next.
	/// </summary>
	public static void showInterstitialIfReady() {
		if(Persistent.disableAds) {
			return;
		}
		if(interstitial == null) {
			interstitial = new DummyClient();
			interstitial.OnAdClosed += (sender, args) => {
				Persistent.isShowingInterstitial = false;
				interstitial.LoadAd(new AdRequest.Builder().Build());
			};
			interstitial.CreateInterstitialAd(interstitialUnitId);
			interstitial.LoadAd(new AdRequest.Builder().Build());
		}
		if(interstitial.IsLoaded()) {
			interstitial.ShowInterstitial();
			Persistent.isShowingInterstitial = true;
		}
	}
}
