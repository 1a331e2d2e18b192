/*
 * Adapts a Unity IAP Product to IProductWrapper. Its id, store id, price, currency, availability
 * and receipt are read straight from the product, and it also offers the receipt parsed as a
 * GoogleReceipt and that receipt's payload parsed as a GooglePayload.
 */
using Welnevan.Model.Services;

using UnityEngine.Purchasing;

namespace Welnevan.Controller.Services.IapService.Factory.Wrapper
{
    public class ProductWrapper : IProductWrapper
    {
        private GoogleReceipt googleReceipt;
        public Product Product { get; private set; }
        public string Id { get { return Product.definition.id; } }
        public string LocalizedPriceString { get { return Product.metadata.localizedPriceString; } }
        public decimal LocalizedPrice { get { return Product.metadata.localizedPrice; } }
        public bool AvailableToPurchase { get { return Product.availableToPurchase;} }

        public string StoreSpecificId { get { return Product.definition.storeSpecificId; } }

        public string IsoCurrencyCode { get { return Product.metadata.isoCurrencyCode; } }

        public string Receipt { get { return Product.receipt; } }

        /// <summary>
        /// Parsed again on each access from GoogleReceipt.Payload, so it depends on the receipt
        /// being Google receipt JSON.
        /// </summary>
        public GooglePayload GooglePayload
        {
            get
            {
                return JSON.Parse<GooglePayload>(GoogleReceipt.Payload);
            }
        }

        public GoogleReceipt GoogleReceipt
        {
            get
            {
                // Parsed on first use and cached; a parse that gives null is tried again on the
                // next access.
                if(googleReceipt == null)
                {
                    googleReceipt = JSON.Parse<GoogleReceipt>(Product.receipt);
                }

                return googleReceipt;

            }
        }

        public ProductWrapper(Product product)
        {
            Product = product;
        }
    }
}
