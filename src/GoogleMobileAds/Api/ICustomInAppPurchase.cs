namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents an in-app purchase for a custom store.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product ID for the current purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Invokes a resolution for the in-app purchase request through the
        /// Google Mobile Ads SDK.
        /// </summary>
        /// <param name="resolution">Represents
        /// the <see cref="GoogleMobileAds.Api.PurchaseResolutionType"/> resolution type
        /// of the in-app purchase operation.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
