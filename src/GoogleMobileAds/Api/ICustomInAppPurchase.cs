namespace GoogleMobileAds.Api {
 /// <summary>
 /// Represents a custom in-app purchase received by an <see cref="InterstitialAd"/> or <see cref="BannerView"/>.
 /// </summary>
 public interface ICustomInAppPurchase {

   /// <summary>
   /// Returns the productId, as set by the developer in the Developer Console.
   /// </summary>
   /// <value>The product identifier.</value>
   string ProductId { get; }

   /// <summary>
   /// Records the result of the attempted resolution for the custom purchase specified by <paramref name="resolution"/>.
   /// </summary>
   /// <param name="resolution">
   /// Attempted purchase resolution.
   /// </param>
   void RecordResolution(PurchaseResolutionType resolution);
 }
}
