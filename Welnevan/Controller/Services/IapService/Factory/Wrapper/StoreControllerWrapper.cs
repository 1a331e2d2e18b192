/*
 * Wraps Unity's IStoreController and keeps one ProductWrapper per requested id, so repeated
 * lookups return the same wrapper along with its cached parsed receipt. Starting a purchase and
 * confirming a pending one are passed straight to the controller.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Welnevan.Controller.Services.IapService.Factory.Wrapper
{
    public class StoreControllerWrapper : IStoreControllerWrapper
    {
        private readonly Dictionary<string, ProductWrapper> Products = new Dictionary<string, ProductWrapper>();
        private readonly IStoreController Controller;

        public StoreControllerWrapper(IStoreController controller)
        {
            this.Controller = controller;
        }

        /// <summary>
        /// Checks the cache first, then the controller's product list. Ids the store does not know
        /// return null and are not cached, so they are looked up again each time. The dictionary
        /// lookup needs a non-null id.
        /// </summary>
        public IProductWrapper GetProduct(string id)
        {
            ProductWrapper pw = null;
            Products.TryGetValue(id, out pw);
            if (pw != null) return pw;

            var product = Controller.products.WithID(id);
            if (product == null) return null;

            pw = new ProductWrapper(product);
            Products.Add(id, pw);

            return pw;
        }

        public void InitiatePurchase(Product product)
        {
            Controller.InitiatePurchase(product);
        }

        public void ConfirmPendingPurchase(Product product)
        {
            Controller.ConfirmPendingPurchase(product);
        }
    }
}
