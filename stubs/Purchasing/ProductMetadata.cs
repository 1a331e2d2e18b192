// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: a product's price, made up from its id.
using System.Globalization;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Lacks Unity IAP's localizedTitle and localizedDescription.
    /// </summary>
    public class ProductMetadata
    {
        private static readonly decimal[] PriceTiers = { 0.99m, 1.99m, 4.99m, 9.99m, 19.99m };

        public ProductMetadata(string localizedPriceString, string isoCurrencyCode, decimal localizedPrice)
        {
            this.localizedPriceString = localizedPriceString;
            this.isoCurrencyCode = isoCurrencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }

        public string isoCurrencyCode { get; private set; }

        public decimal localizedPrice { get; private set; }

        // The same id always gives the same price: one of five tiers, chosen by the sum of the id's characters, in USD.
        internal static ProductMetadata FromId(string id)
        {
            var sum = 0;
            foreach (var c in id ?? "")
            {
                sum += c;
            }
            var price = PriceTiers[sum % PriceTiers.Length];
            return new ProductMetadata("$" + price.ToString("0.00", CultureInfo.InvariantCulture), "USD", price);
        }
    }
}
