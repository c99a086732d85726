namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines an object which can be used to handle process events for
    /// in-app purchase callbacks from Google Mobile Ads SDK back to a custom
    /// store.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Triggered in response to an in-app purchase request initiated by
        /// Google Mobile Ads SDK.
        /// </summary>
        /// <param name="purchase">An <see cref="GoogleMobileAds.Api.IInAppPurchaseResult"/>
        /// purchase object representing the in-app purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
