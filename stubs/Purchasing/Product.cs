// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not here: a product of the store.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        // Null until a purchase has been paid.
        public string receipt { get; internal set; }
    }
}
