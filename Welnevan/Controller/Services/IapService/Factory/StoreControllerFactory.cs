/*
 * Wraps Unity's store controller in a StoreControllerWrapper for AndroidPurchaser, and returns
 * null instead of a wrapper when the controller is null.
 */
using Welnevan.Controller.Services.IapService.Factory.Wrapper;
using UnityEngine.Purchasing;

namespace Welnevan.Controller.Services.IapService.Factory
{
    public class StoreControllerFactory : IStoreControllerFactory
    {
        public IStoreControllerWrapper CreateWrapper(IStoreController controller)
        {
            if (controller == null) return null;
            return new StoreControllerWrapper(controller);
        }
    }
}
