// Stand-in store behind UnityEngine.Purchasing (Unity IAP): it declines every purchase with
// PaymentDeclined. Only a test's call to StandInStore.PayNextPurchase() makes the next one pay.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        static bool payNext;
        static int orders;
        static readonly Dictionary<string, GooglePlayReceipt> issued = new Dictionary<string, GooglePlayReceipt>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        static StandInStore() { PlayerLoop.OnReset += Clear; }

        static void Clear() { payNext = false; orders = 0; issued.Clear(); }

        /// <summary>Stand-in only, for tests: the next purchase succeeds and gets a receipt that
        /// CrossPlatformValidator accepts.</summary>
        public static void PayNextPurchase() { payNext = true; }

        internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            // Every product gets the same fixed price, title and currency here instead of the
            // store's own metadata.
            IEnumerable<Product> products = builder.products.Select(d => new Product(d,
                new ProductMetadata("$0.01", "Fake title for " + d.id, "Fake description", "USD", 0.01m)));
            listener.OnInitialized(new Controller(listener, new ProductCollection(products)), new Extensions());
        }

        internal static GooglePlayReceipt Issued(string receipt)
        {
            GooglePlayReceipt r;
            return receipt != null && issued.TryGetValue(receipt, out r) ? r : null;
        }

        static void Purchase(IStoreListener listener, Product product)
        {
            if (product == null || !product.availableToPurchase) { listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return; }
            product.receipt = null;
            product.transactionID = null;
            if (!payNext)
            {
                Debug.Log("Purchase of " + product.definition.id + " declined by the stand-in store");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            payNext = false;
            orders++;
            string orderId = "GPA.0000-0000-0000-" + orders.ToString("00000");
            string token = "standin-token-" + orders;
            DateTime now = DateTime.UtcNow;
            string inner = JsonSerializer.Serialize(new
            {
                orderId = orderId,
                packageName = Application.identifier,
                productId = product.definition.storeSpecificId,
                purchaseTime = new DateTimeOffset(now).ToUnixTimeMilliseconds(),
                purchaseState = 0,
                purchaseToken = token
            }, json);
            string payload = JsonSerializer.Serialize(new { json = inner, signature = "stand-in" }, json);
            string receipt = JsonSerializer.Serialize(new { Store = "GooglePlay", TransactionID = orderId, Payload = payload }, json);
            issued[receipt] = new GooglePlayReceipt(product.definition.storeSpecificId, orderId, Application.identifier, token, now, GooglePurchaseState.Purchased);
            product.transactionID = orderId;
            product.receipt = receipt;
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        class Controller : IStoreController
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }
            public Controller(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            /// <summary>
            /// The payload argument is ignored in this stub.
            /// </summary>
            public void InitiatePurchase(Product product, string payload) { Purchase(listener, product); }
            public void InitiatePurchase(string productId, string payload) { Purchase(listener, products.WithID(productId)); }
            public void InitiatePurchase(Product product) { Purchase(listener, product); }
            public void InitiatePurchase(string productId) { Purchase(listener, products.WithID(productId)); }
            /// <summary>
            /// Confirming a pending purchase does nothing here, whereas Unity IAP finishes the
            /// pending transaction with the store.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
        }

        class Extensions : IExtensionProvider
        {
            /// <summary>
            /// Every extension comes back as the default, null for a class, where Unity IAP gives
            /// the store's extension object.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension { return default(T); }
        }
    }
}
