// Stand-in for Unity IAP (namespace UnityEngine.Purchasing), billing: the interfaces between the
// game's IStoreListener (IAPManager) and the store. See UnityPurchasing.cs for how the stand-in
// store answers.

namespace UnityEngine.Purchasing
{
    /// What the game implements to hear from the store.
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    /// The store, handed to OnInitialized: its products and how to buy one.
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    /// Store-specific extensions (none in the stand-in).
    public interface IExtensionProvider
    {
    }

    /// A store module given to ConfigurationBuilder.Instance.
    public interface IPurchasingModule
    {
    }
}
