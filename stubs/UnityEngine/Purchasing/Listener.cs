// Stand-in for Unity IAP's listener surface and result types (no Unity code; written for this project's callers).
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// These interfaces declare only part of Unity IAP's listener and store surface: Unity's
    /// IStoreController also has ConfirmPendingPurchase and more InitiatePurchase overloads, which
    /// are absent here.
    /// </summary>
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(System.Action<bool> callback);
    }

    public interface IPurchasingModule { }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }
}
