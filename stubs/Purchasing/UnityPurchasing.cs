// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: every purchase answers unpaid.
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        private static int payNext;

        // The store loads the builder's products at once and hands the listener a controller for them.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (var definition in builder.Products)
            {
                products.Add(new Product(definition, ProductMetadata.FromId(definition.id)));
            }
            Debug.Log("[IAP stand-in] initialized with " + products.Count + " products");
            listener.OnInitialized(new StandInStoreController(listener, new ProductCollection(products)), new StandInExtensionProvider());
        }

        // Test-only: the next purchase is paid (ProcessPurchase with a receipt) instead of declined.
        public static void PayNextPurchase()
        {
            Interlocked.Exchange(ref payNext, 1);
        }

        internal static bool TakePayNext()
        {
            return Interlocked.Exchange(ref payNext, 0) == 1;
        }
    }
}
