using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Receives the store callbacks. Instance is overwritten in each Awake, so the most recently
/// awakened object wins.
/// </summary>
public class IAPManager : MonoBehaviour , IStoreListener
{
    public static IAPManager Instance { get; set; }

    // Unity IAP 객체
    private static IStoreController m_StoreController; // 유니티의 전반적인 설정
    private static IExtensionProvider m_StoreExtensionProvider; // 애플, 구글 플랫폼에 따른 세팅

    /// <summary>
    /// These ids are passed to the store unchanged and must match the product ids set up there,
    /// with the same case, since the checks in ProcessPurchase are ordinal.
    /// </summary>
    public static string PRODUCT_1000_POINT = "1000point";
    public static string PRODUCT_3500_POINT = "3500point";
    public static string PRODUCT_6000_POINT = "6000point";
    public static string PRODUCT_13000_POINT = "13000point";
    public static string PRODUCT_NOADS = "noads";

    PlayerData pData;
    public PlayerInfo pInfo;
    
    private void Awake()
    {
        pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        Instance = this;
    }

    /// <summary>
    /// The store references are static, so they outlive this object and a later instance skips
    /// initializing again.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(PRODUCT_1000_POINT, ProductType.Consumable);
        builder.AddProduct(PRODUCT_3500_POINT, ProductType.Consumable);
        builder.AddProduct(PRODUCT_6000_POINT, ProductType.Consumable);
        builder.AddProduct(PRODUCT_13000_POINT, ProductType.Consumable);
        // noads is registered as Consumable, so the store does not restore it as owned. Only the
        // saved buyAds flag records it.
        builder.AddProduct(PRODUCT_NOADS, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
    /// <summary>
    /// Both are assigned together only in OnInitialized, so either being null means the store is
    /// not ready.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Button entry points, each forwarding one fixed product id.
    /// </summary>
    public void BuyPoint1000()
    {
        BuyProductID(PRODUCT_1000_POINT);
    }

    public void BuyPoint3500()
    {
        BuyProductID(PRODUCT_3500_POINT);
    }

    public void BuyPoint6000()
    {
        BuyProductID(PRODUCT_6000_POINT);
    }

    public void BuyPoint13000()
    {
        BuyProductID(PRODUCT_13000_POINT);
    }

    public void BuyNoAds()
    {
        BuyProductID(PRODUCT_NOADS);
    }

    // Consumable 재구매를 위한 함수
    private void BuyProductID(string productId)
    {
        // 유니티에 구매하려는 상품이 초기화되었다면
        if (IsInitialized())
        {
            // 유니티에 등록되어있는 모든 상품 중 productId에 해당하는 상품이 존재하는지 체크
            Product product = m_StoreController.products.WithID(productId);
            // null이 아니면서 구매 가능한 상품이라면 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result arrives later through ProcessPurchase or OnPurchaseFailed, not from
                // this call.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // Purchasing has succeeded initializing. Collect our Purchasing references.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    /// <summary>
    /// The references stay null, so every Buy call logs "Not initialized" until a later Start
    /// retries.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// Called for each completed purchase, including ones still pending from an earlier session
    /// when initialization finishes. Returning Complete closes the transaction with the store, so
    /// the grant must be applied and saved before returning.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_1000_POINT, StringComparison.Ordinal))
        {
            // Saving right after the grant keeps the points even if the UI refresh that follows
            // fails.
            pData.point += 1000;
            DataManager.Save();
            pInfo.PlayerUiView();
            Debug.Log("+1000");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_3500_POINT, StringComparison.Ordinal))
        {
            pData.point += 3500;
            DataManager.Save();
            pInfo.PlayerUiView();
            Debug.Log("+3500");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_6000_POINT, StringComparison.Ordinal))
        {
            pData.point += 6000;
            DataManager.Save();
            pInfo.PlayerUiView();
            Debug.Log("+6000");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_13000_POINT, StringComparison.Ordinal))
        {
            pData.point += 13000;
            DataManager.Save();
            pInfo.PlayerUiView();
            Debug.Log("+13000");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, PRODUCT_NOADS, StringComparison.Ordinal))
        {
            // Set rather than added, so buying again leaves the flag at 1.
            pData.buyAds = 1;
            DataManager.Save();
            pInfo.PlayerUiView();
            Debug.Log("NoAds");
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id)); // 아무일도 일어나지 않음
        }
        // Unrecognized ids also return Complete, so the store closes them with nothing granted.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
