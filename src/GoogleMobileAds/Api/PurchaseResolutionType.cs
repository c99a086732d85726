namespace GoogleMobileAds.Api
{
	/// <summary>
    /// Identifies the potential in-app purchase resolution for an in-app purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// The purchase request failed.
        /// </summary>
        Failure,

        /// <summary>
        /// The purchase request succeeded.
        /// </summary>
        Success,

        /// <summary>
        /// The in-app purchase request was cancelled.
        /// </summary>
        Cancelled,

        /// <summary>
        /// The purchase request was made for an invalid product.
        /// </summary>
        InvalidProduct
    }
}
