// Stand-in for Unity IAP (UnityEngine.Purchasing): no store is reached; calls are logged and kept in
// UnityPurchasing.Calls. The store knows the configured products, and every purchase answers
// unpaid (PaymentDeclined) unless a test's own PayNext or FailNext sets the next answer.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Imitates Unity IAP's store types: a ConfigurationBuilder collects products, Initialize hands
    /// the listener a Store, and each InitiatePurchase answers at once with the outcome that
    /// PayNext or FailNext set, then goes back to a declined payment.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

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
        void InitiatePurchase(Product product, string payload);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }

    public partial class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public partial class ProductMetadata
    {
        public string isoCurrencyCode { get; internal set; }
    }

    public partial class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub, whereas Unity IAP reports whether the store actually offers
        /// the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public partial class ProductCollection
    {
        internal readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();
        public Product WithID(string id) { byId.TryGetValue(id, out var p); return p; }
    }

    public partial class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public partial class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public partial class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.byId[id] = new Product { definition = new ProductDefinition { id = id, type = type } };
            return this;
        }
    }

    public static partial class UnityPurchasing
    {
        public static readonly List<string> Calls = new List<string>();
        static PurchaseFailureReason? nextFailure = PurchaseFailureReason.PaymentDeclined;
        static string nextTransaction, nextReceipt, nextCurrency;

        internal static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[IAP stand-in] " + call);
        }

        /// <summary>The next purchase is paid, with these transaction id, receipt and currency.</summary>
        public static void PayNext(string transactionID, string receipt, string currency) { SetNext(null, transactionID, receipt, currency); }

        /// <summary>The next purchase fails for reason; the product carries these values (those of an earlier, pending purchase).</summary>
        public static void FailNext(PurchaseFailureReason reason, string transactionID, string receipt, string currency) { SetNext(reason, transactionID, receipt, currency); }

        static void SetNext(PurchaseFailureReason? failure, string transactionID, string receipt, string currency)
        {
            nextFailure = failure;
            nextTransaction = transactionID;
            nextReceipt = receipt;
            nextCurrency = currency;
        }

        /// <summary>The store starts with the configured products; with none it fails.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Record("Initialize " + string.Join(",", builder.products.byId.Keys));
            // This stub calls the listener back before Initialize returns, while Unity IAP
            // completes initialization asynchronously.
            if (builder.products.byId.Count == 0)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
            {
                var store = new Store { listener = listener, products = builder.products };
                listener.OnInitialized(store, store);
            }
        }

        public static void ClearTransactionLog() { Record("ClearTransactionLog"); }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(Product product, string payload)
            {
                Record("InitiatePurchase " + product.definition.id + " " + payload);
                var failure = nextFailure;
                product.transactionID = nextTransaction;
                product.receipt = nextReceipt;
                product.metadata.isoCurrencyCode = nextCurrency;
                SetNext(PurchaseFailureReason.PaymentDeclined, null, null, null);
                if (failure == null)
                    Record("ProcessPurchase " + listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }));
                else
                    listener.OnPurchaseFailed(product, failure.Value);
            }

            /// <summary>
            /// Only logs here; Unity IAP would finish the pending transaction with the store.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { Record("ConfirmPendingPurchase " + product.definition.id + " " + product.transactionID); }
        }
    }
}
