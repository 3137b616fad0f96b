// Stand-in for Unity IAP (UnityEngine.Purchasing, codeless IAP: IAPButton, CodelessIAPStoreListener, Product):
// billing answers unpaid. A purchase fails with PurchaseFailureReason.PaymentDeclined at the start of the next
// frame. Only a test may set CodelessIAPStoreListener.StandInPaid; then the purchase completes with a Google
// Play style receipt ({"Store","TransactionID","Payload":"{\"json\",\"signature\"}"}).
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; }
        public string localizedDescription { get; }
        public string localizedPriceString { get; }

        public ProductMetadata(string title, string description, string price)
        {
            localizedTitle = title;
            localizedDescription = description;
            localizedPriceString = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class CodelessIAPStoreListener
    {
        static CodelessIAPStoreListener instance;
        readonly Dictionary<string, Product> products = new Dictionary<string, Product>();
        int transactions;

        /// <summary>TEST ONLY: when true, purchases are paid and complete. Billing answers unpaid otherwise.</summary>
        public static bool StandInPaid;

        public static CodelessIAPStoreListener Instance { get { return instance ??= new CodelessIAPStoreListener(); } }

        /// <summary>There is no store catalog: a product has its id as title and empty description and price.</summary>
        public Product GetProduct(string productID)
        {
            string id = productID ?? "";
            if (!products.ContainsKey(id))
                products[id] = new Product { definition = new ProductDefinition(id), metadata = new ProductMetadata(id, "", "") };
            return products[id];
        }

        internal void Purchase(IAPButton button)
        {
            Product product = GetProduct(button.productId);
            if (!StandInPaid)
            {
                Player.Post(() => button.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            product.transactionID = "standin-" + ++transactions;
            string json = JsonSerializer.Serialize(new Dictionary<string, object> { { "orderId", product.transactionID }, { "packageName", Application.identifier }, { "productId", product.definition.id }, { "purchaseState", 0 } });
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", "" } });
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "TransactionID", product.transactionID }, { "Payload", payload } });
            Player.Post(() => button.onPurchaseComplete.Invoke(product));
        }
    }

    public class IAPButton : MonoBehaviour
    {
        [Serializable] public class OnPurchaseCompletedEvent : UnityEvent<Product> { }
        [Serializable] public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        /// <summary>What a click on the button does: asks the store to buy productId.</summary>
        public void PurchaseProduct() { CodelessIAPStoreListener.Instance.Purchase(this); }
    }
}
