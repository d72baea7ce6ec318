// Stand-in for Unity IAP (UnityEngine.Purchasing; the app stores' billing, not available here): the products added to
// the configuration register, and the listener's OnInitialized comes on a later frame. Every purchase fails as unpaid
// (OnPurchaseFailed with PaymentDeclined, on a later frame). Only a test may make the next purchase succeed, by calling
// StandardPurchasingModule.LetNextPurchaseSucceedForTest(): that purchase then reaches ProcessPurchase with a receipt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PaymentDeclined }
    /// <summary>
    /// Unity IAP also has Pending, for purchases the game confirms later; this stub has only
    /// Complete.
    /// </summary>
    public enum PurchaseProcessingResult { Complete }
    public enum CloudMoolahMode { Production }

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
    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }
    public interface IMicrosoftConfiguration : IStoreConfiguration { bool useMockBillingSystem { get; set; } }
    public interface IMoolahConfiguration : IStoreConfiguration { void SetMode(CloudMoolahMode mode); }

    public class StandardPurchasingModule : IPurchasingModule
    {
        internal static bool nextPurchaseSucceeds;
        static StandardPurchasingModule() => Engine.Booted += () => nextPurchaseSucceeds = false;
        /// <summary>
        /// This stub gives a new module on each call, while Unity IAP's Instance() returns one
        /// shared module.
        /// </summary>
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();

        // For tests only (nothing in the game may call it): the next purchase is paid and succeeds.
        public static void LetNextPurchaseSucceedForTest() => nextPurchaseSucceeds = true;
    }

    public class ConfigurationBuilder
    {
        class StoreConfiguration : IMicrosoftConfiguration, IMoolahConfiguration
        {
            public bool useMockBillingSystem { get; set; }
            /// <summary>
            /// The mode is ignored in this stub.
            /// </summary>
            public void SetMode(CloudMoolahMode mode) { }
        }
        readonly StoreConfiguration configuration = new StoreConfiguration();

        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();
        /// <summary>
        /// The module argument is ignored in this stub.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first) => new ConfigurationBuilder();
        public T Configure<T>() where T : IStoreConfiguration => (T)(object)configuration;

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    // Equal by id, as in Unity IAP, so adding an id twice registers it once.
    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public override bool Equals(object obj) => obj is ProductDefinition other && other.id == id;
        public override int GetHashCode() => id.GetHashCode();
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public bool hasReceipt => receipt != null;
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) => purchasedProduct = product;
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            store.products.all.AddRange(builder.products.Select(d => new Product { definition = d }));
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            int transactions;
            public Store(IStoreListener listener) => this.listener = listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                bool paid = StandardPurchasingModule.nextPurchaseSucceeds;
                StandardPurchasingModule.nextPurchaseSucceeds = false;
                Engine.Later(() =>
                {
                    if (!paid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                    // The receipt Unity IAP's own fake store gives.
                    product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.definition.id + "." + ++transactions + "\",\"Payload\":\"ThisIsFakeReceiptData\"}";
                    // The returned PurchaseProcessingResult is never read here, so, unlike in
                    // Unity IAP, returning Complete or not changes nothing.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }
        }
    }
}
