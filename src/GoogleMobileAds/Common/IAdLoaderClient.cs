using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // This interface is required to define the native ads events and function 
    // calls made by the users of Unity plugin.
    public interface IAdLoaderClient
    {
        // Called when an adloader has failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when an adloader has loaded an ICustomNativeTemplateAd successfully.
        // The user should use the CustomNativeTemplateAd passed here to modify its
        // assets. Also, note that the user keeps its ownership and responsibility to
        // dispose it after use.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads a GADCustomNativeAd.
        void LoadAd(AdRequest request);
    }
}
