// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): a validated receipt (never made here).
namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// Empty; Unity IAP's declares transactionID, productID and purchaseDate.
    /// </summary>
    public interface IPurchaseReceipt
    {
    }
}
