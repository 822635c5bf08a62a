// Stand-in for the Vungle rewarded-video helper (VungleAdsHelper): ready unless UnityAdsHelper.adsReady is off; a shown video finishes.
using System;
using UnityEngine.Advertisements;

public static class VungleAdsHelper
{
	public static bool IsReady()
	{
		return UnityAdsHelper.adsReady;
	}

	public static void PlayAd(Action<ShowResult> callback_)
	{
		Console.WriteLine("[Vungle] rewarded video shown");
		callback_(ShowResult.Finished);
	}
}
