// Stand-in for Unity IAP's codeless purchase button (IAPButton): it opens the store with its product and, when its
// Button is clicked, asks the store to buy it; a bought product goes to onPurchaseComplete, a failed purchase to
// onPurchaseFailed, as the scene wires them. The store stand-in never completes a purchase.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour, IStoreListener
    {
        public string productId;
        public ProductType productType = ProductType.Consumable;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();
        IStoreController controller;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
            UnityPurchasing.Initialize(this, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()).AddProduct(productId, productType));
        }

        public void PurchaseProduct() => controller?.InitiatePurchase(productId);

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) => this.controller = controller;

        public void OnInitializeFailed(InitializationFailureReason error) => Debug.LogWarning("Store unavailable: " + error);

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            onPurchaseComplete.Invoke(e.purchasedProduct);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason) => onPurchaseFailed.Invoke(product, reason);
    }
}
