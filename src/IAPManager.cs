/*
 * Persistent singleton that owns Unity IAP. On awake it registers every product in the serialized
 * IAPData array and starts initialization. The store later calls back into OnInitialized,
 * OnPurchaseFailed and ProcessPurchase through IStoreListener. Purchase and GetProduct act only
 * once OnInitialized has stored the controller and extension provider. Failed and processed
 * purchases are reported through SystemEvents.TriggerOnPurchaseComplete with the matching IAPData,
 * which IAPListener acts on.
 */
using Lorrorio.Core;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPManager : IndestructibleSingletonBehaviour<IAPManager>, IStoreListener {
    [SerializeField]
    private IAPData[] _iapDataArray;

    private IStoreController _storeCtrl;
    private IExtensionProvider _extProvider;

    public IAPData[] IAPDataArray {
        get { return _iapDataArray; }
    }

    /// <summary>
    /// True only after OnInitialized has run; a failed initialization leaves it false.
    /// </summary>
    public bool IsInitialized {
        get { return _storeCtrl != null && _extProvider != null; }
    }

    protected override void OnSingletonAwake() {
        // Products must be added before Initialize; the store only knows IDs registered here.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < _iapDataArray.Length; ++i) {
            IAPData iap = _iapDataArray[i];
            builder.AddProduct(iap.ProductID, iap.ProductType);
        }
        
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Linear search by product ID that skips null entries. It returns null for a null or empty ID
    /// or when nothing matches, so event listeners can receive a null IAPData.
    /// </summary>
    private IAPData GetIAPData(string productId) {
        if(_iapDataArray != null && !string.IsNullOrEmpty(productId)) {
            for (int i = 0; i < _iapDataArray.Length; ++i) {
                IAPData iapData = _iapDataArray[i];
                if(iapData != null && iapData.ProductID == productId) {
                    return iapData;
                }
            }
        }

        return null;
    }

    public Product GetProduct(string productId) {
        if(IsInitialized) {
            // WithID returns null for IDs that were not registered in OnSingletonAwake.
            return _storeCtrl.products.WithID(productId);
        }

        return null;
    }

    /// <summary>
    /// Purchase the specified productId.
    /// </summary>
    /// <param name="productId">My product identifier.</param>
    public void Purchase(string productId) {
        // Does nothing when uninitialized or when the product is missing or unavailable. Only an
        // exception is reported, as a failed purchase event.
        try {
            if(IsInitialized) {
                Product iapProduct = _storeCtrl.products.WithID(productId);
                if(iapProduct != null && iapProduct.availableToPurchase) {
                    _storeCtrl.InitiatePurchase(iapProduct);
                }
            }
        } catch (Exception e) {
            SystemEvents.TriggerOnPurchaseComplete(GetIAPData(productId), false);
            Debug.Log("Purchase: FAIL. Exception during purchase: " + e);
        }
    }

    /// <summary>
    /// Restores the purchases.
    /// </summary>
    public void RestorePurchases() {
        if(!IsInitialized) {
            return;
        }

        // Restore is requested only on Apple platforms. Restored purchases arrive through
        // ProcessPurchase, not through this callback.
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            IAppleExtensions apple = _extProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        _storeCtrl = controller;
        _extProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.LogError("OnInitializeFailed:" + error);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        if(product != null) {
            // A null product produces neither the event nor the log.
            SystemEvents.TriggerOnPurchaseComplete(GetIAPData(product.definition.id), false);
            Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        bool valid = true;
        // Validates the receipt locally against both stores' tangle data and the app's bundle
        // identifier.
        CrossPlatformValidator validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        try {
            var result = validator.Validate(args.purchasedProduct.receipt);
            valid = result != null;
            // Every product ID in the receipt must exist in the IAP array, and the loop stops at
            // the first unknown ID. Example: a receipt listing A and C where only A is configured
            // ends with valid false.
            for (int i = 0; i < result.Length && valid; ++i) {
                string productId = result[i].productID;
                bool exists = false;
                for (int j = 0; j < _iapDataArray.Length && !exists; ++j) {
                    exists = _iapDataArray[j].ProductID == productId;
                }

                valid = exists;
            }
        } catch (IAPSecurityException) {
            Debug.LogError("Invalid receipt, not unlocking content");
            valid = false;
        }

        if(!valid) {
            Debug.LogError("Invalid purchase!");
        }

        SystemEvents.TriggerOnPurchaseComplete(GetIAPData(args.purchasedProduct.definition.id), valid);

        // Complete is returned even for invalid purchases, so the store finishes the transaction
        // and does not redeliver it. Content is withheld only by the false flag in the event.
        return PurchaseProcessingResult.Complete;
    }
}
