// Stand-in for Unity IAP (namespace UnityEngine.Purchasing), billing: products as the store holds
// them (Product, ProductDefinition, ProductCollection) and the paid-purchase notice
// (PurchaseEventArgs).

using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    /// <summary>
    /// Unlike Unity IAP's Product, this stub holds only its definition and availability, with no
    /// metadata, receipt or transaction id, and can be built with a public constructor.
    /// </summary>
    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; private set; }

        public Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }
    }

    public class ProductCollection
    {
        List<Product> list = new List<Product>();

        public ProductCollection(List<Product> products)
        {
            if (products != null)
            {
                list.AddRange(products);
            }
        }

        /// The product with that id, or null.
        public Product WithID(string id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].definition.id == id)
                {
                    return list[i];
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }
}
