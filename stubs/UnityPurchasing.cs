// Stand-in for Unity's billing (UnityEngine.Purchasing). No store is reachable: Initialize lists the
// products the game added, titled and priced as Unity's own fake store lists them, and every purchase
// is answered unpaid (OnPurchaseFailed, PaymentDeclined), so no medal is ever bought. Only test code
// may set UnityPurchasing.paid to have a purchase answered as paid (ProcessPurchase).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Imitates Unity's purchasing API: ConfigurationBuilder collects product ids, Initialize turns
    /// them into priced products and hands the listener a store whose purchases are answered at
    /// once, either paid or declined.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
    public enum AndroidStore { AmazonAppStore, GooglePlay, NotSpecified }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IExtensionProvider { }
    public interface IStoreConfiguration { }
    public interface IMicrosoftConfiguration : IStoreConfiguration { bool useMockBillingSystem { get; set; } }
    public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            // The description and currencyCode arguments are dropped here, unlike Unity, whose
            // metadata keeps them.
            localizedPriceString = priceString; localizedTitle = title; this.localizedPrice = localizedPrice;
        }
        public string localizedPriceString { get; }
        public string localizedTitle { get; }
        public decimal localizedPrice { get; }
    }
    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
    }
    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
    }
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> m = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) m[s] = id; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
    public class AppleAppStore { public const string Name = "AppleAppStore"; }
    public class GooglePlay { public const string Name = "GooglePlay"; }
    public class AmazonApps { public const string Name = "AmazonAppStore"; }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
    }

    public class ConfigurationBuilder
    {
        class StoreConfig : IMicrosoftConfiguration, IGooglePlayConfiguration
        {
            public bool useMockBillingSystem { get; set; }
            public void SetPublicKey(string key) { }
        }
        readonly StoreConfig config = new StoreConfig();
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }
        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)config; }
        /// <summary>
        /// The type and the store IDs are ignored in this stub; Unity records them in the product
        /// definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Set only by test code: purchases are then answered as paid.</summary>
        public static bool paid;

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }
            public void InitiatePurchase(Product product)
            {
                // ProcessPurchase's returned Pending or Complete is ignored here, while Unity
                // keeps a Pending transaction open.
                if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var all = new List<Product>();
            foreach (ProductDefinition d in builder.products)
                all.Add(new Product(d, new ProductMetadata("$0.01", "Fake title for " + d.id, "Fake description", "USD", 0.01m)));
            var store = new Store { listener = listener, products = new ProductCollection(all.ToArray()) };
            // OnInitialized runs synchronously inside Initialize here, whereas Unity completes
            // initialization asynchronously.
            listener.OnInitialized(store, store);
        }
    }
}
