// Stand-in for UnityEngine.Purchasing.Security (Unity IAP receipt validation): the validator
// accepts only receipts that the stand-in store issued for a test-authorised purchase.
using System;

namespace UnityEngine.Purchasing.Security
{
    public enum GooglePurchaseState { Purchased, Cancelled, Refunded }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public string transactionID { get; private set; }
        public string packageName { get; private set; }
        public string purchaseToken { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }

        public GooglePlayReceipt(string productID, string transactionID, string packageName, string purchaseToken, DateTime purchaseTime, GooglePurchaseState purchaseState)
        {
            this.productID = productID; this.transactionID = transactionID; this.packageName = packageName;
            this.purchaseToken = purchaseToken; purchaseDate = purchaseTime; this.purchaseState = purchaseState;
        }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; set; }
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public class CrossPlatformValidator
    {
        readonly string googleBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) : this(googlePublicKey, appleRootCert, appBundleId, appBundleId) { }
        /// <summary>
        /// Both keys and the Apple bundle id are ignored here, while Unity IAP's validator uses the
        /// key and certificate to check each receipt's signature.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string googleBundleId, string appleBundleId) { this.googleBundleId = googleBundleId; }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            // Only receipts issued by StandInStore pass, always as Google Play receipts; any other
            // receipt throws.
            GooglePlayReceipt r = StandInStore.Issued(unityIAPReceipt);
            if (r == null) throw new IAPSecurityException("Invalid receipt data");
            if (r.packageName != googleBundleId) throw new IAPSecurityException("Invalid bundle id " + r.packageName);
            return new IPurchaseReceipt[] { r };
        }
    }

    public class GooglePlayTangle
    {
        static readonly byte[] data = { 0x30, 0x82, 0x01, 0x22 };
        public static byte[] Data() { return data; }
    }

    public class AppleTangle
    {
        static readonly byte[] data = { 0x30, 0x82, 0x04, 0xbb };
        public static byte[] Data() { return data; }
    }
}
