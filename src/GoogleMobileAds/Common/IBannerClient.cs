/*
 * Contract a platform implements for one banner view, covering creation with unit id, size and
 * position, then loading, showing, hiding and destroying it. Each stage is reported through the
 * events.
 */
using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common {
	internal interface IBannerClient {
		event EventHandler<EventArgs> OnAdLoaded;
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<EventArgs> OnAdOpening;
		event EventHandler<EventArgs> OnAdClosed;
		event EventHandler<EventArgs> OnAdLeavingApplication;
		void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
		void LoadAd(AdRequest request);
		void ShowBannerView();
		void HideBannerView();
		void DestroyBannerView();
	}
}
