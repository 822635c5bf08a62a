/*
 * Keeps one Google Mobile Ads banner and one interstitial on a singleton that survives scene
 * loads. Each load method first destroys any existing ad of its kind, so at most one of each is
 * held. A banner loads hidden and appears only after ShowBanner. Show, Hide and Destroy do nothing
 * when no ad of that kind is loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class GoogleMobileAdsManager : MonoBehaviour
{
	// singleton
	private static GoogleMobileAdsManager _instance = null;

	public static GoogleMobileAdsManager I {
		get {
			return GetInstance();
		}
	}
	
	private static GoogleMobileAdsManager GetInstance() {
		GameObject go = GameObject.Find ("GoogleMobileAdsManager");
		if (go != null) {
			_instance = go.GetComponent<GoogleMobileAdsManager> ();
		} else {
			_instance = new GameObject ("GoogleMobileAdsManager").AddComponent<GoogleMobileAdsManager> ();
		}
		return _instance;
	}

	public BannerView bannerView;
	public InterstitialAd interstitialAd;

	void Awake()
	{
		// Keeping the object across scenes lets a banner loaded in one scene be shown or hidden
		// from another.
		DontDestroyOnLoad( gameObject );
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void LoadBanner()
	{
		DestroyBanner();
		bannerView = new BannerView( "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom );
		
		AdRequest request = new AdRequest.Builder().Build();
		this.bannerView.LoadAd( request );
		// The banner is hidden straight after the load request, so callers choose when it appears.
		this.bannerView.Hide();
	}

	public void ShowBanner()
	{
		if( bannerView == null ) return;
		this.bannerView.Show();
	}

	public void HideBanner()
	{
		if( bannerView == null ) return;
		this.bannerView.Hide();
	}

	public void DestroyBanner()
	{
		if( bannerView == null ) return;
		this.bannerView.Destroy();
		// Clearing the field makes later Show or Hide calls do nothing until the next LoadBanner.
		bannerView = null;
	}

	public void LoadInterstitialAd()
	{
		DestroyInterstitialAd();
		interstitialAd = new InterstitialAd( "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID" );
		
		AdRequest request = new AdRequest.Builder().Build();
		interstitialAd.LoadAd( request );
	}

	public void ShowInterstitialAd()
	{
		if( interstitialAd == null ) return;
		interstitialAd.Show();
	}

	public void DestroyInterstitialAd()
	{
		if( interstitialAd == null ) return;
		interstitialAd.Destroy();
		interstitialAd = null;
	}
}
