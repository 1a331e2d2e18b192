// Stand-in for Unity IAP's receipt validator (UnityEngine.Purchasing.Security): no store key is had, so every receipt is refused.
namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException("Receipt refused: the stand-in has no store key to check it against.");
        }
    }
}
