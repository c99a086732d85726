// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): AdRequest, what an ad is asked for
// with; made through its Builder, as in the plugin. It carries nothing here.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
