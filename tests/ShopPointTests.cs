// Point shop (issue 5): BuyItemProcess and IAPManager on the billing stand-in, which answers unpaid
// unless the test itself makes a purchase pay.
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopPointTests
{
    PlayerData _data;
    PlayerInfo _hud;
    GameObject _window;
    BuyItemProcess _shop;

    static string Row(int n)
    {
        return DataManager.MultiLanguage(n);
    }

    // The village with its HUD and IAPManager awake (its Start sets up the store); the point shop closed.
    void PointShop()
    {
        GameHost.NewEngine();
        // Billing is reset before the new game so no paid purchase carries over from another test.
        GameHost.ResetBilling();
        _data = GameHost.NewGame();
        GameObject root = GameHost.SceneRoot("Village");
        GameObject hud = GameHost.Child(root, "Hud");
        _hud = hud.AddComponent<PlayerInfo>();
        // Every public Text and Image field of PlayerInfo gets a fresh object named after the
        // field, so any HUD refresh has a target.
        foreach (FieldInfo f in typeof(PlayerInfo).GetFields())
        {
            if (f.FieldType == typeof(Text)) f.SetValue(_hud, GameHost.NewText(hud, f.Name));
            else if (f.FieldType == typeof(Image)) f.SetValue(_hud, GameHost.Child(hud, f.Name).AddComponent<Image>());
        }
        // pInfo is set before the root is activated, so IAPManager already has it when it starts.
        GameHost.Child(root, "IAP").AddComponent<IAPManager>().pInfo = _hud;
        _window = GameHost.Child(root, "PointShop");
        // The shop starts closed. Opening it later is what fills its labels and shows or hides the
        // no-ads button.
        _window.SetActive(false);
        _shop = _window.AddComponent<BuyItemProcess>();
        _shop.pInfo = _hud;
        _shop.languageText = GameHost.NewTexts(_window, "Label", 12);
        _shop.antiAdsBuyButton = GameHost.Child(_window, "NoAdsButton");
        _shop.warningWindow = GameHost.Child(_window, "Warning");
        _shop.warningText = GameHost.NewText(_shop.warningWindow, "WarningText");
        _shop.warningWindow.SetActive(false);
        root.SetActive(true);
        GameHost.Frames(2);
    }

    [Fact]
    public void PointShopButtonsGoThroughTheUnpaidStoreAndChangeNothing()
    {
        PointShop();
        int point = _data.point;
        // Labels are read after opening: rows 280, 284 and 287.
        _window.SetActive(true);
        Assert.True(_shop.antiAdsBuyButton.activeSelf);
        Assert.Equal(Row(280), _shop.languageText[0].text);
        Assert.Equal(Row(284), _shop.languageText[7].text);
        Assert.Equal(Row(287), _shop.languageText[11].text);

        _shop.Buy1000PointButton();
        _shop.Buy3500PointButton();
        _shop.Buy6000PointButton();
        _shop.Buy13000PointButton();
        _shop.BuyNoAdsButton();
        GameHost.Frames(1);

        // Unpaid purchases leave points, the no-ads flag, the HUD and the save unchanged.
        Assert.Equal(point, _data.point);
        Assert.Equal(0, _data.buyAds);
        Assert.Equal(point.ToString(), _hud.point.text);
        Assert.Empty(EngineLoop.exceptions);
        GameHost.RestartEngine();
        PlayerData saved = GameHost.CreateDataManager();
        Assert.Equal(point, saved.point);
        Assert.Equal(0, saved.buyAds);
    }

    [Fact]
    public void APaidPurchaseAddsItsPointsOrRemovesAdsSavesAndRefreshesTheHud()
    {
        PointShop();
        _window.SetActive(true);
        string[] packs = { IAPManager.PRODUCT_1000_POINT, IAPManager.PRODUCT_3500_POINT, IAPManager.PRODUCT_6000_POINT, IAPManager.PRODUCT_13000_POINT };
        int[] amounts = { 1000, 3500, 6000, 13000 };
        for (int i = 0; i < packs.Length; i++)
        {
            int point = _data.point;
            // Each completed pack returns Complete, adds its points and refreshes the HUD text at
            // once.
            Assert.Equal(PurchaseProcessingResult.Complete, StandardPurchasingModule.TestCompletePurchase(packs[i]));
            Assert.Equal(point + amounts[i], _data.point);
            Assert.Equal(_data.point.ToString(), _hud.point.text);
        }
        int total = _data.point;

        StandardPurchasingModule.TestCompletePurchase(IAPManager.PRODUCT_NOADS);
        Assert.Equal(1, _data.buyAds);
        Assert.Equal(total, _data.point);
        // The shop is closed and reopened so it reads the new no-ads state: button hidden, label
        // row 283 instead of 284.
        _window.SetActive(false);
        _window.SetActive(true);
        Assert.False(_shop.antiAdsBuyButton.activeSelf);
        Assert.Equal(Row(283), _shop.languageText[7].text);
        Assert.Empty(EngineLoop.exceptions);

        GameHost.RestartEngine();
        PlayerData saved = GameHost.CreateDataManager();
        Assert.Equal(total, saved.point);
        Assert.Equal(1, saved.buyAds);
    }

    [Fact]
    public void OfflineThePackPricesShowTheNoInternetText()
    {
        PointShop();
        Application.internetReachability = NetworkReachability.NotReachable;
        _window.SetActive(true);
        // Offline, price labels 8 to 11 all show row 288, while label 7 keeps row 284.
        for (int i = 8; i < 12; i++) Assert.Equal(Row(288), _shop.languageText[i].text);
        Assert.Equal(Row(284), _shop.languageText[7].text);

        // Carrier data counts as online.
        _window.SetActive(false);
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        _window.SetActive(true);
        Assert.Equal(Row(285), _shop.languageText[9].text);
    }
}
