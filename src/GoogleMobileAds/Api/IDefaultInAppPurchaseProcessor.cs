/*
 * Contract for the app's handler of ad-triggered purchases. IsValidPurchase answers per SKU,
 * ProcessCompletedInAppPurchase receives each finished purchase, and AndroidPublicKey supplies the
 * Android public key.
 */
namespace GoogleMobileAds.Api {
 /// <summary>
 /// An interface that processes in-app purchase requests triggered by the
 /// Google Mobile Ads SDK used by this plugin. 
 /// </summary>
 public interface IDefaultInAppPurchaseProcessor {
   /// <summary>
   /// Called when the in-app purchase process has been completed.
   /// </summary>
   /// <param name="result">
   /// The completed in-app purchase.
   /// </param>
   void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
   bool IsValidPurchase(string sku);

   /// <summary>
   /// Gets the android public key.
   /// </summary>
   /// <returns>The android public key.</returns>
   string AndroidPublicKey { get; }
 }
}
