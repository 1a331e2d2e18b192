// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: the store the game buys from.
namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Lacks Unity IAP's other InitiatePurchase overloads.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);
    }
}
