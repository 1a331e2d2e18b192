// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: the loaded products.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Lacks Unity IAP's all and WithStoreSpecificID.
    /// </summary>
    public class ProductCollection
    {
        private readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product WithID(string id)
        {
            foreach (var product in products)
            {
                if (product.definition.id == id || product.definition.storeSpecificId == id)
                {
                    return product;
                }
            }
            return null;
        }
    }
}
