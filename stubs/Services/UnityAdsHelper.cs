// Stand-in for the Unity Ads rewarded-video helper (UnityAdsHelper): ready unless adsReady is off; a shown video finishes.
using System;
using UnityEngine.Advertisements;

public static class UnityAdsHelper
{
	// Whether a rewarded video is ready, for this helper and VungleAdsHelper; a test or host command may turn it off.
	public static bool adsReady = true;

	public static bool isReady(string zone_)
	{
		return adsReady;
	}

	public static void ShowAd(Action<ShowResult> callback_, string zone_, bool pause_)
	{
		Console.WriteLine("[UnityAds] rewarded video shown (" + zone_ + ")");
		callback_(ShowResult.Finished);
	}
}
