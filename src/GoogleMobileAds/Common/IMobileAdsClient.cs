namespace GoogleMobileAds.Common
{
    // An interface that defines functions that programatically initiate Unity plugin.
    public interface IMobileAdsClient
    {
        // Initializes the Google Mobile Ads SDK with the App ID.
        void Initialize(string appId);
    }
}
