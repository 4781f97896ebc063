namespace GoogleMobileAds.Api {
 /// <summary>
 /// An interface that processes custom in-app purchases received by an <see cref="InterstitialAd"/>
 /// or <see cref="BannerView"/> for your app.
 /// </summary>
 public interface ICustomInAppPurchaseProcessor {
   /// <summary>
   /// Processes the specified <paramref name="purchase"/>.
   /// </summary>
   /// <param name="purchase">
   /// The custom purchase requested by Mobile App Download ad.
   /// </param>
   void ProcessInAppPurchase(ICustomInAppPurchase purchase);
 }
}
