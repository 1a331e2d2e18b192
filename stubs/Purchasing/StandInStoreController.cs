// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: the store; purchases are declined unless a test paid.
using System;
using System.Text;

namespace UnityEngine.Purchasing
{
    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener listener;

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        /// <summary>
        /// Unlike a real store, nothing is charged: a purchase is paid only if a test called
        /// UnityPurchasing.PayNextPurchase first, and it uses that call up; otherwise the listener
        /// gets PaymentDeclined.
        /// </summary>
        public void InitiatePurchase(Product product)
        {
            if (product == null || products.WithID(product.definition.id) != product)
            {
                Debug.Log("[IAP stand-in] purchase of an unknown product");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!UnityPurchasing.TakePayNext())
            {
                Debug.Log("[IAP stand-in] purchase of " + product.definition.id + " declined: no payment here");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = MakeReceipt(product);
            Debug.Log("[IAP stand-in] purchase of " + product.definition.id + " paid (test)");
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// This only logs, while the real controller finishes the pending transaction with the
        /// store.
        /// </summary>
        public void ConfirmPendingPurchase(Product product)
        {
            Debug.Log("[IAP stand-in] pending purchase confirmed: " + (product != null ? product.definition.id : "null"));
        }

        // A receipt in the store's unified shape: {"Store","TransactionID","Payload"}; Payload is {"json","signature"}.
        private static string MakeReceipt(Product product)
        {
            var transactionId = "standin." + Guid.NewGuid().ToString("N");
            var json = "{\"orderId\":" + Quote(transactionId)
                + ",\"productId\":" + Quote(product.definition.storeSpecificId)
                + ",\"purchaseTime\":" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
                + ",\"purchaseState\":0"
                + ",\"purchaseToken\":" + Quote(Guid.NewGuid().ToString("N")) + "}";
            var payload = "{\"json\":" + Quote(json) + ",\"signature\":\"\"}";
            return "{\"Store\":\"GooglePlay\",\"TransactionID\":" + Quote(transactionId) + ",\"Payload\":" + Quote(payload) + "}";
        }

        private static string Quote(string value)
        {
            var sb = new StringBuilder("\"");
            foreach (var c in value)
            {
                if (c == '"' || c == '\\')
                {
                    sb.Append('\\');
                }
                sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
    }
}
