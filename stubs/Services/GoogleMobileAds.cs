// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): banner and interstitial keep their state and print what is shown.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public string adUnitId;
		public bool loaded;
		public bool shown;
		public bool destroyed;

		// AdPosition is declared in src/GoogleMobileAds, so it is taken as any enum here.
		public BannerView(string ad_unit_id, AdSize ad_size, Enum position_)
		{
			adUnitId = ad_unit_id;
		}

		public void LoadAd(AdRequest request_)
		{
			loaded = true;
		}

		public void Show()
		{
			shown = true;
			Console.WriteLine("[GoogleMobileAds] banner shown");
		}

		public void Hide()
		{
			shown = false;
		}

		public void Destroy()
		{
			shown = false;
			destroyed = true;
		}
	}

	public class InterstitialAd
	{
		public string adUnitId;
		public bool loaded;
		public bool shown;
		public bool destroyed;

		public InterstitialAd(string ad_unit_id)
		{
			adUnitId = ad_unit_id;
		}

		public void LoadAd(AdRequest request_)
		{
			loaded = true;
		}

		public void Show()
		{
			// A loaded interstitial is used up once shown.
			if(!loaded)
				return;
			loaded = false;
			shown = true;
			Console.WriteLine("[GoogleMobileAds] interstitial shown");
		}

		public void Destroy()
		{
			destroyed = true;
		}
	}
}
