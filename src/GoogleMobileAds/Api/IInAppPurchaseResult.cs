namespace GoogleMobileAds.Api {
 /// <summary>
 /// Represents a completed in-app purchase result initiated by a Google created ad.
 /// </summary>
 public interface IInAppPurchaseResult {
   /// <summary>
   /// Gets the product identifier associated with the purchase, as set by the developer in the
   /// Developer Console.
   /// </summary>
   /// <value>The product identifier.</value>
   string ProductId { get; }

   /// <summary>
   /// Called when developer finishes processing the purchase.
   /// </summary>
   void FinishPurchase();
 }
}
