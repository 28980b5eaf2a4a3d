// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security; no Unity code; written for this
// project's callers). The store keys are placeholders and are not read: a receipt is valid only when the
// stand-in store issued it, for this bundle.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }

        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
    }

    public class CrossPlatformValidator
    {
        private readonly string m_bundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            m_bundleId = appBundleId;
        }

        /// <summary>The purchases in the receipt; throws IAPSecurityException for a receipt the store did not issue
        /// or one issued to another app.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (!StandInStore.Issued(unityIAPReceipt, out string productId, out string bundleId))
            {
                throw new IAPSecurityException("Receipt not issued by the store");
            }
            if (bundleId != m_bundleId)
            {
                throw new IAPSecurityException("Receipt issued for another bundle: " + bundleId);
            }
            return new IPurchaseReceipt[] { new Receipt(productId) };
        }

        private sealed class Receipt : IPurchaseReceipt
        {
            internal Receipt(string productId) { productID = productId; }

            public string productID { get; private set; }
        }
    }
}
