/*
 * Wraps a Unity IAP IStoreController in the app's own IStoreControllerWrapper.
 */
using Welnevan.Controller.Services.IapService.Factory.Wrapper;
using UnityEngine.Purchasing;

namespace Welnevan.Controller.Services.IapService.Factory
{
    public interface IStoreControllerFactory
    {
        IStoreControllerWrapper CreateWrapper(IStoreController controller);
    }
}
