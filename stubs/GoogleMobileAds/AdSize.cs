// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): AdSize, a banner's size.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        /// <summary>As wide as the screen.</summary>
        public static readonly AdSize SmartBanner = new AdSize();

        AdSize()
        {
        }
    }
}
