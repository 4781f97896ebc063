/*
 * Lifecycle contract like the banner client's, for a native express ad view: create it with unit
 * id, size and position, then load, show, hide or destroy it, with each outcome raised as an
 * event.
 */
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common {
 internal interface INativeExpressAdClient {
	event EventHandler<EventArgs> OnAdLoaded;
	event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
	event EventHandler<EventArgs> OnAdOpening;
	event EventHandler<EventArgs> OnAdClosed;
	event EventHandler<EventArgs> OnAdLeavingApplication;

   void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);
   void LoadAd(AdRequest request);
   void ShowNativeExpressAdView();
   void HideNativeExpressAdView();
   void DestroyNativeExpressAdView();
  }
}
