// Stand-in for Unity IAP's products (UnityEngine.Purchasing): Product, ProductDefinition, ProductType, the
// collection a store controller holds, and the reasons and results its listener is told.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3,
        UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7
    }

    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }

    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public ProductDefinition(string id, ProductType type) : this(id, id, type)
        {
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    /// <summary>A product of the store. Nothing is ever bought, so it never has a receipt.</summary>
    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; }
        public bool availableToPurchase => true;
        public bool hasReceipt => false;
        public string receipt => null;
        public string transactionID => null;
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            this.products = products.ToArray();
        }

        public Product[] all => (Product[])products.Clone();
        public HashSet<Product> set => new HashSet<Product>(products);
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
        public Product WithStoreSpecificID(string id) => products.FirstOrDefault(p => p.definition.storeSpecificId == id);
    }

    /// <summary>What ProcessPurchase is given for a paid purchase (never, in this store).</summary>
    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }
}
