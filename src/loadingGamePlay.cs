/*
 * Resets the loading slider and requests an interstitial ad, then on the first frame picks a
 * gameplay scene from the saved level, starts loading it asynchronously, shows the ad and requests
 * the next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class loadingGamePlay : MonoBehaviour {

	public Slider loadSlider;
	public float loadTime;
	int lev;
	bool once;

	void Start () {
		loadSlider.value = 0;
		lev = PlayerPrefs.GetInt ("Level", 1);
		once = false;
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}

	void Update () {
		if (!once) {
			// Levels cycle over three scenes: 1, 4 and 7 load the first, 2, 5 and 8 the second,
			// and 3, 6, 9 and 10 the third; any other value starts no load.
			if (PlayerPrefs.GetInt ("Level") == 1 || PlayerPrefs.GetInt ("Level") == 4 || PlayerPrefs.GetInt ("Level") == 7) {
				Application.LoadLevelAsync ("GamePlay");
			} else if (PlayerPrefs.GetInt ("Level") == 2 || PlayerPrefs.GetInt ("Level") == 5 || PlayerPrefs.GetInt ("Level") == 8) {
				Application.LoadLevelAsync ("GamePlay 1");
			} else if (PlayerPrefs.GetInt ("Level") == 3 || PlayerPrefs.GetInt ("Level") == 6 || PlayerPrefs.GetInt ("Level") == 9 || PlayerPrefs.GetInt ("Level") == 10) {
				Application.LoadLevelAsync ("GamePlay 2");
			}
		
			GoogleMobileAdsScript.Instance.ShowInterstitial ();
			GoogleMobileAdsScript.Instance.RequestInterstitial ();
			// Setting this flag stops the scene load and ad display from repeating on later
			// frames.
			once = true;				
		}
	}
}
