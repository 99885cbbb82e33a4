// Stand-in for Unity IAP (namespace UnityEngine.Purchasing), billing. Nothing is contacted:
// - ConfigurationBuilder.Instance(StandardPurchasingModule.Instance()) collects the products;
// - UnityPurchasing.Initialize(listener, builder) answers at once with listener.OnInitialized and a
//   store controller holding those products (OnInitializeFailed(NoProductsAvailable) when none);
// - every purchase (IStoreController.InitiatePurchase) answers unpaid, at once, with
//   listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined)
//   (ProductUnavailable for a product this store does not hold);
// - only a test can make a purchase pay, by its own call to the test hook
//   StandardPurchasingModule.TestCompletePurchase(productId). Nothing in the game or the stand-in
//   calls it.

using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> definitions = new List<ProductDefinition>();

        ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        /// Adds a product; its store-specific id is the same as its id.
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            for (int i = 0; i < definitions.Count; i++)
            {
                if (definitions[i].id == id)
                {
                    return this;
                }
            }
            definitions.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule instance;

        // The store that the latest UnityPurchasing.Initialize set up, for the test hook.
        internal static StandInStoreController currentStore;

        StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }

        /// TEST HOOK (stand-in only, not Unity IAP; nothing in the game or the stand-in calls it):
        /// makes a purchase of productId pay, as if the store had charged the player: calls
        /// ProcessPurchase(new PurchaseEventArgs(product)) on the listener of the store that the
        /// latest UnityPurchasing.Initialize set up, and gives back its answer. Throws
        /// InvalidOperationException when no store was set up or it does not hold productId.
        public static PurchaseProcessingResult TestCompletePurchase(string productId)
        {
            if (currentStore == null)
            {
                throw new InvalidOperationException("TestCompletePurchase: UnityPurchasing.Initialize has not set up a store.");
            }
            Product product = currentStore.products.WithID(productId);
            if (product == null)
            {
                throw new InvalidOperationException("TestCompletePurchase: the store holds no product '" + productId + "'.");
            }
            return currentStore.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// TEST HOOK (stand-in only): forgets the store set up by UnityPurchasing.Initialize.
        public static void TestReset()
        {
            currentStore = null;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null || builder == null)
            {
                throw new ArgumentNullException(listener == null ? "listener" : "builder");
            }
            if (builder.definitions.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            List<Product> products = new List<Product>();
            for (int i = 0; i < builder.definitions.Count; i++)
            {
                products.Add(new Product(builder.definitions[i], true));
            }
            StandInStoreController store = new StandInStoreController(listener, new ProductCollection(products));
            StandardPurchasingModule.currentStore = store;
            listener.OnInitialized(store, new StandInExtensionProvider());
        }
    }

    // The stand-in store: every purchase answers unpaid.
    internal class StandInStoreController : IStoreController
    {
        internal IStoreListener listener;
        ProductCollection productCollection;

        internal StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.productCollection = products;
        }

        public ProductCollection products
        {
            get { return productCollection; }
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || productCollection.WithID(product.definition.id) == null || !product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
    }
}
