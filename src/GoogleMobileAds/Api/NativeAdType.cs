namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the list of ad formats for native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A Google-defined native template format.
        /// </summary>
        CustomTemplate
    }
}
