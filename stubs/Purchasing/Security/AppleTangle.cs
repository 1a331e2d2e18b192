// Stand-in for AppleTangle, the class Unity IAP generates from a store's certificate: no certificate here, so empty data.
namespace UnityEngine.Purchasing.Security
{
    public class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
