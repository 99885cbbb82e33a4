/*
 * Drives the point shop panel. Each time the panel is enabled, it refreshes the localized labels
 * and shows or hides the ad-removal purchase button based on the player's saved purchase state.
 * The public button handlers pass each purchase to the IAPManager singleton. PlayerData is found
 * by the "DataManager" tag in Awake, so that object must exist before the panel first activates.
 * Labels 8 to 11 show price strings when the device has carrier or LAN reachability, and a
 * no-internet message otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemProcess : MonoBehaviour
{
    public AudioClip aClip;
    private AudioSource _aSource;

    public PlayerInfo pInfo;
    public GameObject warningWindow;
    public GameObject antiAdsBuyButton;
    public Text warningText;
    private PlayerData _pData;
    public Text[] languageText;
    private void Awake()
    {
        // Awake runs before the first OnEnable, so _pData is already set when OnEnable reads
        // buyAds.
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _aSource = GetComponent<AudioSource>();
    }
    private void OnEnable()
    {
        LanguageChange();
        // If buyAds matches neither enum value, the button keeps whatever active state it already
        // had.
        if(_pData.buyAds == (int)_PointBuyType.antiAds)
        {
            antiAdsBuyButton.SetActive(false);
        }
        else if (_pData.buyAds == (int)_PointBuyType.none)
        {
            antiAdsBuyButton.SetActive(true);
        }
        
    }
    public void Buy1000PointButton()
    {
        // These handlers are meant to be wired to UI buttons; each one only calls into IAPManager
        // and changes no state here.
        IAPManager.Instance.BuyPoint1000();
    }
    public void Buy3500PointButton()
    {
        IAPManager.Instance.BuyPoint3500();
    }
    public void Buy6000PointButton()
    {
        IAPManager.Instance.BuyPoint6000();
    }
    public void Buy13000PointButton()
    {
        IAPManager.Instance.BuyPoint13000();
    }
    public void BuyNoAdsButton()
    {
        IAPManager.Instance.BuyNoAds();
    }

    public void LanguageChange()
    {
        // languageText must hold at least 12 entries in this order: slot 0 is the title, slots 1
        // to 5 share the shop_price key, and slot 6 uses shop_os.
        languageText[0].text = DataManager.MultiLanguage((int)_MultiLanguage.shop_pointShop);
        languageText[1].text = DataManager.MultiLanguage((int)_MultiLanguage.shop_price);
        languageText[2].text = DataManager.MultiLanguage((int)_MultiLanguage.shop_price);
        languageText[3].text = DataManager.MultiLanguage((int)_MultiLanguage.shop_price);
        languageText[4].text = DataManager.MultiLanguage((int)_MultiLanguage.shop_price);
        languageText[5].text = DataManager.MultiLanguage((int)_MultiLanguage.shop_price);
        languageText[6].text = DataManager.MultiLanguage((int)_MultiLanguage.shop_os);

        // Only carrier data and local area network reachability count as online;
        // internetReachability reports the kind of connection available, not whether the store can
        // actually be reached.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            if (_pData.buyAds == (int)_PointBuyType.antiAds)
            {
                languageText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.common_buy);
            }
            else if (_pData.buyAds == (int)_PointBuyType.none)
            {
                languageText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.common_price);
            }
            languageText[8].text = DataManager.MultiLanguage((int)_MultiLanguage.common_price);
            languageText[9].text = DataManager.MultiLanguage((int)_MultiLanguage.common_price2);
            languageText[10].text = DataManager.MultiLanguage((int)_MultiLanguage.common_price3);
            languageText[11].text = DataManager.MultiLanguage((int)_MultiLanguage.common_price4);
        }
        else
        {
            if (_pData.buyAds == (int)_PointBuyType.antiAds)
            {
                languageText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.common_buy);
            }
            else if (_pData.buyAds == (int)_PointBuyType.none)
            {
                languageText[7].text = DataManager.MultiLanguage((int)_MultiLanguage.common_price);
            }
            // Offline, slots 8 through 11 all get the no_internet text, while slot 7 still follows
            // buyAds as in the online branch.
            for (int i = 8; i < 12; i++)
            {
                languageText[i].text = DataManager.MultiLanguage((int)_MultiLanguage.no_internet);
            }
        }       
    }
}
