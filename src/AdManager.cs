using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class AdManager : MonoBehaviour {
	
	public string android_banner_id;
	public string ios_banner_id;
	
	public string android_interstitial_id;
	public string ios_interstitial_id;

	BannerView bannerView;
	InterstitialAd interstitialAd;

	
	PlayerData playerData;
	
	void Awake () {
		playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}
	
	
	// Use this for initialization
	public void Start () {
		
		if(playerData.buyAds == 0)
		{
			if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability ==  NetworkReachability.ReachableViaCarrierDataNetwork)
			{   
				RequestInterstitialAd();
			}
		}
	}
	
	public void RequestBannerAd()
	{
		string adUnitId = string.Empty;
		
		#if UNITY_EDITOR
        	adUnitId = "unused";
        #elif UNITY_ANDROID
       		adUnitId = android_banner_id;
        #elif UNITY_IPHONE
            adUnitId = ios_banner_id;
        #else
            adUnitId = "unexpected_platform";
        #endif
        
        
		
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
	}
	
	void RequestInterstitialAd()
	{
		string adUnitId = string.Empty;

		#if UNITY_EDITOR
        	adUnitId = "unused";
        #elif UNITY_ANDROID
       		adUnitId = android_interstitial_id;
        #elif UNITY_IPHONE
            adUnitId = ios_interstitial_id;
        #else
            adUnitId = "unexpected_platform";
        #endif
		
		interstitialAd = new InterstitialAd(adUnitId);
        
        AdRequest request = new AdRequest.Builder().Build();
        
        interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;
        
        interstitialAd.LoadAd(request);
        
	}
	
	public void HandleOnInterstitialAdClosed(object sender , System.EventArgs args)
	{
		Debug.Log("show");
		interstitialAd.Destroy();
		
		DataManager.Save();
    	SceneManager.LoadScene(1);
	}
	
	
	
	public void ShowBannerAd()
	{
		bannerView.Show();
	}

	public void ShowInterstitialAd()
	{

		// With no ad requested at Start (ads bought, or no network then), the game saves and leaves
		// at once, as it does when the ad has not loaded.
		if(interstitialAd == null || !interstitialAd.IsLoaded()) 
		{
			DataManager.Save();
    		SceneManager.LoadScene(1);
		}
		else
		{
			interstitialAd.Show();
		}

	}
}
