using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The game's interstitial helper. It lives on an object kept across scene loads, so every scene
/// reaches it through Instance.
/// </summary>
public class GoogleMobileAdsScript : MonoBehaviour {

	public static GoogleMobileAdsScript Instance;
	public string interstitialAdID;
	private InterstitialAd interstitial;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void RequestInterstitial()
	{
		interstitial = new InterstitialAd (interstitialAdID);
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
	}

	public void ShowInterstitial()
	{
		if (interstitial.IsLoaded ()) 
		{
			interstitial.Show ();
		}
	}
}
