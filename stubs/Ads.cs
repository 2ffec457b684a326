// Plain stand-ins for the ad SDKs (Unity Ads, Google Mobile Ads, Heyzap): no ad service is
// reached; each ad prints one line saying what it shows.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show()
		{
			Console.WriteLine("Unity Ads: video shown");
		}
	}
}

namespace GoogleMobileAds.Api
{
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

	public class Reward : EventArgs
	{
	}

	public class InterstitialAd
	{
		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			loaded = true;
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			loaded = false;
			Console.WriteLine("Google Mobile Ads: interstitial " + adUnitId + " shown");
		}
	}

	// A loaded video that is shown is watched to its end.
	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		string loadedId;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			loadedId = adUnitId;
		}

		public bool IsLoaded()
		{
			return loadedId != null;
		}

		public void Show()
		{
			if (loadedId == null)
				return;
			Console.WriteLine("Google Mobile Ads: rewarded video " + loadedId + " shown");
			loadedId = null;
			OnAdRewarded?.Invoke(this, new Reward());
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}
}

namespace Heyzap
{
	public static class HeyzapAds
	{
		public static void Start(string publisherId, int options)
		{
		}
	}

	public static class HZInterstitialAd
	{
		public static void Show()
		{
			Console.WriteLine("Heyzap: interstitial shown");
		}
	}
}
