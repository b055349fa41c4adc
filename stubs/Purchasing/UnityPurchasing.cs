// Stand-in for Unity IAP's store set-up (UnityEngine.Purchasing): ConfigurationBuilder, StandardPurchasingModule,
// UnityPurchasing and the listener/controller interfaces. Initialisation succeeds with the configured products,
// but there is no way to pay: every InitiatePurchase reports OnPurchaseFailed (PurchasingUnavailable, or
// ProductUnavailable for an unknown id) and ProcessPurchase is never called.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        /// <summary>
        /// Both modules are ignored in this stub, and each call returns a new empty builder,
        /// whereas Unity IAP sets up the store from the given module.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public HashSet<ProductDefinition> products => new HashSet<ProductDefinition>(definitions);

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.RemoveAll(d => d.id == id);
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Hands the listener a controller for the builder's products (no products: NoProductsAvailable).</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            // The listener is called back before Initialize returns here, whereas Unity IAP
            // reports the outcome of initialisation later, asynchronously.
            listener.OnInitialized(new UnpaidStore(listener, builder.definitions), new UnpaidStore.NoExtensions());
        }
    }

    /// <summary>The store behind every controller: it lists the products and can sell none of them.</summary>
    class UnpaidStore : IStoreController
    {
        readonly IStoreListener listener;

        internal UnpaidStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            var list = new List<Product>();
            foreach (var d in definitions) list.Add(new Product(d));
            products = new ProductCollection(list);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product, string payload)
        {
            var known = product != null && products.WithID(product.definition.id) == product;
            listener.OnPurchaseFailed(product, known ? PurchaseFailureReason.PurchasingUnavailable : PurchaseFailureReason.ProductUnavailable);
        }

        public void InitiatePurchase(string productId, string payload)
        {
            var product = products.WithID(productId);
            listener.OnPurchaseFailed(product, product != null ? PurchaseFailureReason.PurchasingUnavailable : PurchaseFailureReason.ProductUnavailable);
        }

        public void InitiatePurchase(Product product) => InitiatePurchase(product, "");
        public void InitiatePurchase(string productId) => InitiatePurchase(productId, "");

        /// <summary>
        /// This stub's body is empty; in Unity IAP this call finishes a purchase that
        /// ProcessPurchase left Pending.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
        }

        internal class NoExtensions : IExtensionProvider
        {
            public T GetExtension<T>() where T : IStoreExtension => default;
        }
    }
}
