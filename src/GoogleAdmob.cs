/*
 * A persistent singleton that holds the app's interstitial ad and two banner views. Awake creates
 * the interstitial from its unit ID and attaches six handlers, each of which only prints its
 * lifecycle event. It then runs create and hide for the top and half banners. OnApplicationQuit
 * destroys the interstitial that Awake created.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class GoogleAdmob : Singleton< GoogleAdmob >
{
    public const string Interstitial_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";  
    public const string TOP_BANNER_ID = "YOUR_TOP_BANNER_AD_UNIT_ID";	
	public const string HALF_BANNER_ID = "YOUR_HALF_BANNER_AD_UNIT_ID";
	
    public InterstitialAd interstitial;  
	private BannerView _topBannerView;  
	private int _topBannerHeight;  
	private BannerView _halfBannerView;  
	private int _halfBannerViewHeight;  
	
	public Transform leftAdBox;
	public Transform rightAdBox;
	public Transform bottomAdBox;
	
	public Transform uiBannerBox;
	
	void Awake() 
	{ 
		// Keeping this object across scene loads lets the ad objects and their event subscriptions
		// outlive the scene that created them.
		UnityEngine.Object.DontDestroyOnLoad( gameObject );

		// The handlers are attached right after construction, before any load request, so AdLoaded
		// and AdFailedToLoad can be caught.
		interstitial = new InterstitialAd(Interstitial_ID);  
		interstitial.AdLoaded += HandleInterstitialLoaded;  
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;  
		interstitial.AdOpened += HandleInterstitialOpened;  
		interstitial.AdClosing += HandleInterstitialClosing;  
		interstitial.AdClosed += HandleInterstitialClosed;  
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;  
		
		CreateTopBanner();	
		CreateHalfBanner();
		HideHalfBanner();
		HideTopBanner();
	}
	
	public void CreateTopBanner() 
	{
	}  
	
	public void HideTopBanner() 
	{  
	}  
	
	public void ShowTopBanner() 
	{  
	}  
	
	public void CreateHalfBanner() 
	{  
	}  
	
	public void HideHalfBanner() 
	{  
	}  
	
	public void ShowHalfBanner() 
	{  
	}  
	
	public void InterstitialLoad() 
	{  
	}
	
	public void InterstitialShow()  
	{  
	}  
	
	public void SetUICameraViewPortRect() 
	{
	}  
	
	public void OnApplicationQuit() 
	{
		// Relies on Awake having run, since interstitial is only assigned there.
		interstitial.Destroy();  
	}  
	
	#region Interstitial callback handlers  
	public void HandleInterstitialLoaded(object sender, EventArgs args)  
	{  
		print("HandleInterstitialLoaded event received.");  
	}  
	
	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)  
	{  
		// args.Message carries the failure text reported by the ads SDK.
		print("HandleInterstitialFailedToLoad event received with message: "+ args.Message);  
	}  
	
	public void HandleInterstitialOpened(object sender, EventArgs args)  
	{  
		print("HandleInterstitialOpened event received");  
	}  
	
	void HandleInterstitialClosing(object sender, EventArgs args)  
	{  
		print("HandleInterstitialClosing event received");  
	}  
	
	public void HandleInterstitialClosed(object sender, EventArgs args)  
	{  
		print("HandleInterstitialClosed event received");  
	}  
	
	public void HandleInterstitialLeftApplication(object sender, EventArgs args)  
	{  
		print("HandleInterstitialLeftApplication event received");  
	}  
	#endregion  
}
