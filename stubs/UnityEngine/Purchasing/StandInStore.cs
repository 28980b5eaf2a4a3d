// Stand-in for the app store behind Unity IAP (no Unity code; written for this project's callers). Billing never
// happens here: every purchase answers unpaid (OnPurchaseFailed, PaymentDeclined), unless a test's own call to
// SucceedNextPurchase lets the next one through. Answers come on the next frame, as a store's do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        public const decimal DefaultPrice = 0.99m;

        private static readonly Dictionary<string, decimal> s_prices = new Dictionary<string, decimal>();
        private static readonly HashSet<string> s_issued = new HashSet<string>();
        private static bool s_succeedNext;
        private static int s_transactions;

        static StandInStore()
        {
            EngineHost.ResetHooks += () =>
            {
                s_prices.Clear();
                s_issued.Clear();
                s_succeedNext = false;
                Store.Current = null;
            };
        }

        /// <summary>For a test's own call only: the next purchase is paid and reaches ProcessPurchase with a receipt
        /// that this store issued.</summary>
        public static void SucceedNextPurchase() { s_succeedNext = true; }

        /// <summary>A purchase of productId arrives with a receipt that this store did not issue, as a tampered
        /// store would send it: the listener's ProcessPurchase gets it on the next frame.</summary>
        public static void DeliverForgedPurchase(string productId, string receipt)
        {
            Store store = Store.Current;
            Product product = store?.products.WithID(productId);
            if (product == null)
            {
                return;
            }
            StandInFrames.Later(1, () =>
            {
                product.receipt = receipt;
                store.Listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        internal static void Initialize(IStoreListener listener, List<ProductDefinition> definitions)
        {
            StandInFrames.Later(1, () =>
            {
                if (definitions.Count == 0)
                {
                    Debug.Log("[Store] no products configured");
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                List<Product> products = new List<Product>();
                foreach (ProductDefinition d in definitions)
                {
                    decimal price = s_prices.TryGetValue(d.id, out decimal p) ? p : DefaultPrice;
                    string text = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
                    products.Add(new Product(d, new ProductMetadata(text)));
                }
                Store store = new Store(listener, products);
                Store.Current = store;
                listener.OnInitialized(store, store);
            });
        }

        /// <summary>Whether this store issued the receipt; its product and bundle when so.</summary>
        internal static bool Issued(string receipt, out string productId, out string bundleId)
        {
            productId = bundleId = null;
            if (receipt == null || !s_issued.Contains(receipt))
            {
                return false;
            }
            using (JsonDocument doc = JsonDocument.Parse(receipt))
            {
                productId = doc.RootElement.GetProperty("ProductId").GetString();
                bundleId = doc.RootElement.GetProperty("BundleId").GetString();
            }
            return true;
        }

        private static string Issue(Product product)
        {
            string transaction = "standin." + (++s_transactions);
            string receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", "StandInStore" },
                { "TransactionID", transaction },
                { "ProductId", product.definition.id },
                { "BundleId", Application.bundleIdentifier }
            });
            s_issued.Add(receipt);
            product.transactionID = transaction;
            return receipt;
        }

        private sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal static Store Current;

            private readonly ProductCollection m_products;
            private Product m_pending;

            internal Store(IStoreListener listener, List<Product> products)
            {
                Listener = listener;
                m_products = new ProductCollection(products);
            }

            internal IStoreListener Listener { get; private set; }

            public ProductCollection products { get { return m_products; } }

            public void InitiatePurchase(Product product)
            {
                if (product == null || m_products.WithID(product.definition.id) != product || !product.availableToPurchase)
                {
                    StandInFrames.Later(1, () => Listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                    return;
                }
                if (m_pending != null)
                {
                    StandInFrames.Later(1, () => Listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
                    return;
                }
                m_pending = product;
                StandInFrames.Later(1, () =>
                {
                    m_pending = null;
                    if (!s_succeedNext)
                    {
                        Debug.Log("[Store] purchase of " + product.definition.id + " answered unpaid");
                        Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    s_succeedNext = false;
                    product.receipt = Issue(product);
                    Debug.Log("[Store] purchase of " + product.definition.id + " paid, transaction " + product.transactionID);
                    Listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

            /// <summary>The store keeps no purchase history: a restore finds nothing and reports success.</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                Debug.Log("[Store] restore transactions: nothing to restore");
                StandInFrames.Later(1, () => callback(true));
            }
        }
    }
}
