/*
 * Enums shared by the ad API. Members take implicit values counting from 0 in declaration order,
 * so any code that converts them to integers depends on that order.
 */
namespace GoogleMobileAds.Api {
 /// <summary>
 /// Represents positions of banner and native express ad views.
 /// </summary>
 public enum AdPosition {
    Top,
    Bottom,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    Center
 }

 /// <summary>
 /// Represents a gender for ad targeting.
 /// </summary>
 public enum Gender {
    Unknown,
    Male,
    Female
 }

 /// <summary>
 /// Represents the possible resolutions of a purchase.
 /// </summary>
 /// <remarks>
 /// This enum is used by <see cref="ICustomInAppPurchase"/> to report results of in-app purchase
 /// resolutions.
 /// </remarks>
 public enum PurchaseResolutionType {
    Failure,
    Success,
    Cancelled,
    InvalidProduct
 }

 /// <summary>
 /// Represents a type of native ad format.
 /// </summary>
 public enum NativeAdType {
    CustomTemplate
 }
}
