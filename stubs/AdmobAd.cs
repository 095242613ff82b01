// Stand-in for the ad network's plug-in. Loads finish at once, as the listener would hear it;
// showing and hiding print a line where the ad would appear or go.
using System;

public class AdmobAd
{
	public enum BannerAdType { SMART_BANNER }
	public enum AdLayout { BOTTOM }

	static AdmobAd instance;

	public static AdmobAd Instance()
	{
		if (instance == null)
			instance = new AdmobAd();
		return instance;
	}

	// The flag the callers pass is not used here.
	public void LoadBannerAd(BannerAdType type, AdLayout layout, bool flag)
	{
		Console.WriteLine("ad: banner loaded");
		AdmobAdListener.BannerLoaded = true;
		AdmobAdListener.BannerIsLoading = false;
	}

	public void LoadInterstitialAd(bool flag)
	{
		Console.WriteLine("ad: interstitial loaded");
		AdmobAdListener.InterstitialLoaded = true;
		AdmobAdListener.InterstitialIsLoading = false;
	}

	public void ShowBannerAd()
	{
		Console.WriteLine("ad: banner shown");
	}

	public void HideBannerAd()
	{
		Console.WriteLine("ad: banner hidden");
	}

	public void ShowInterstitialAd()
	{
		Console.WriteLine("ad: interstitial shown");
	}
}

// Stand-in for the ad plug-in's listener: the flags that its load callbacks set.
public class AdmobAdListener
{
	public static bool BannerLoaded;
	public static bool BannerIsLoading;
	public static bool InterstitialLoaded;
	public static bool InterstitialIsLoading;
}
