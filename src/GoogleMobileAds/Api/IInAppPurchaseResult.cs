namespace GoogleMobileAds.Api
{      
    /// <summary>
    /// Represents the result of an in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the purchase's Android in-app billing store sku string or
        /// iOS in-app billing product identifier.
        /// </summary>
        /// <remarks>
        /// For each in-app purchase, there is a corresponding product ID
        /// that is defined in the Android or iOS in-app billing stores.
        /// </remarks>
        /// <value>The product identifier.</value>
        string ProductId
        { get; }

        /// <summary>
        /// Informs Google Mobile Ads SDK that the in-app purchase process for
        /// the current event is complete.
        /// </summary>
        void FinishPurchase();
    }
}
