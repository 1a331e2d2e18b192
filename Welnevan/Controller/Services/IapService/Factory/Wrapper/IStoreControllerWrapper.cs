/*
 * Looks up wrapped products by id, and starts or confirms purchases of Unity IAP products.
 */
using UnityEngine.Purchasing;

namespace Welnevan.Controller.Services.IapService.Factory.Wrapper
{
    public interface IStoreControllerWrapper
    {
        IProductWrapper GetProduct(string id);
        
        void InitiatePurchase(Product product);
        
        void ConfirmPendingPurchase(Product product);
    }
}
