/*
 * Contract for a platform ad-loader client: LoadAd starts a request, and the outcome arrives
 * through one of the two events.
 */
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common {
 internal interface IAdLoaderClient {
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
	event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
	
    void LoadAd(AdRequest request);
 }
}
