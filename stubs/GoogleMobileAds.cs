// Stand-in for the ad SDK types that src/GoogleMobileAds/Common names (GoogleMobileAds.Api):
// types only, no ads are served.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}
