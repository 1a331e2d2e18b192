// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): the refusal of a receipt.
using System;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException()
        {
        }

        public IAPSecurityException(string message) : base(message)
        {
        }
    }
}
