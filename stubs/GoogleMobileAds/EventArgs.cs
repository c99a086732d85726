// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): the event arguments the client
// interfaces in src/GoogleMobileAds/Common name. The stand-in client never raises them.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
