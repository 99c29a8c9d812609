// Stand-in for Unity's codeless in-app purchasing (not rebuilt): every purchase is declined unless a test says otherwise.
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public Product(string productId) { definition = new ProductDefinition(productId); }
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public class IAPListener : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();
    }

    public class CodelessIAPStoreListener
    {
        public static CodelessIAPStoreListener Instance { get; } = new CodelessIAPStoreListener();

        // Only a test's own code turns this on; the store then answers paid.
        public static bool AnswerPaidForTests;
        internal static void HostReset() => AnswerPaidForTests = false;

        // Answers every active IAPListener at once: declined (PaymentDeclined), or paid when a test asked for it.
        public void InitiatePurchase(string productId)
        {
            var product = new Product(productId);
            Debug.Log("Store: purchase of " + productId + (AnswerPaidForTests ? " completed (test)" : " failed: PaymentDeclined"));
            foreach (var l in Object.FindObjectsOfType<IAPListener>())
            {
                if (!l.isActiveAndEnabled) continue;
                if (AnswerPaidForTests) l.onPurchaseComplete.Invoke(product);
                else l.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
