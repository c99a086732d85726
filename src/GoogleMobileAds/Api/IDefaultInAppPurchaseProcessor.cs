namespace GoogleMobileAds.Api
{
/// <summary>
/// Provides support for the common Google in-app purchases.
/// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Determines whether the specified sku is a valid in-app purchase.
        /// </summary>
        /// <returns><c>true</c> if this instance is valid purchase the specified sku;
        /// otherwise, <c>false</c>.</returns>
        /// <param name="sku">The product ID for the in-app purchase.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Handles logic for processing in-app purchase results.
        /// </summary>
        /// <param name="result">The callback of the result of the
        /// in-app purchase process.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);


        /// <summary>
        /// Gets the public encryption key for Google Play.
        /// </summary>
        /// <value>Google Play public encryption key used to verify the
        /// integrity of the receipt for an in-app purchase on an Android
        /// device.</value>
        string AndroidPublicKey {get;}
    }
}
