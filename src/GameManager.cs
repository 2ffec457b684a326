/*
 * Runs one gameplay level: Awake reads the saved level and car choice and points the camera at
 * that car, then Start turns on the matching level object, moves the car to its spawn point and
 * sets the time limit and the static targets count. Update advances the time slider and offers a
 * rewarded video 25 seconds before the limit, ends the game at the limit, and finishes the level
 * once targets falls to zero. The pause, game over, reward and level-complete states all set
 * Time.timeScale near zero, mute the AudioListener and hide the coins and minimap, and the
 * matching resume paths restore them. The reward-ad handlers are attached in Start and removed in
 * OnDestroy.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// When this slider reaches its maxValue, Update turns on the first child of enemy, once per
	/// scene.
	/// </summary>
	public Slider Enemy_Health;
	private GameObject enemy;
	public GameObject MainCam;

	/// <summary>
	/// Guards the enemy child activation in Update so it runs once.
	/// </summary>
	private bool Once;
	/// <summary>
	/// Keeps Update from scheduling LevelCompleteFunc more than once after targets hits zero.
	/// </summary>
	private bool levelCompleteCheck;

	public GameObject Animator;
	private Animator Anim;
	private GameObject Player;

	private string CarName;
	private int Pref;

	private GameObject PlayerCar;

	private int LevelNo;

	public GameObject[] levels;
	public GameObject[] spawnPoint;
	public Slider TimeSlider;

	//Panels//
	public GameObject PausePanel;
	public GameObject LevelCompletePanel;
	public GameObject GameOverPanel;
	public GameObject RewardPanel;
	private RewardBasedVideoAd rewardBasedVideo;
	public string rewardedAdID;
	private bool OnceRewarded;

	private bool ShowGameOver;
	private bool LevelComplete;
	/// <summary>
	/// Static, so it survives the scene load. MainMenu sets it to 0 and NextFunc sets it to 1
	/// before both load scene index 1.
	/// </summary>
	public static int Next;

	public GameObject MiniMap;

	public GameObject activeCar;
	public GameObject[] cars;

	public GameObject coins;
	/// <summary>
	/// Start sets it per level, and GetSideHit lowers it by one for each wrecked car. Update treats
	/// zero as level complete.
	/// </summary>
	public static int targets;

	void Awake()
	{
		instance = this;
		levelCompleteCheck = true;
		targets = 0;
		Time.timeScale = 1;
		AudioListener.volume = 1;
		// Defaults to 1 when no level has been saved.
		LevelNo = PlayerPrefs.GetInt ("Level", 1);
		ShowGameOver = true;
		LevelComplete = true;
		// Car values 1 to 5 pick cars[0] to cars[4]. Any other value keeps the activeCar set in
		// the inspector.
		if (PlayerPrefs.GetInt ("Car") == 1) {
			activeCar = cars [0];
		} else if (PlayerPrefs.GetInt ("Car") == 2) {
			activeCar = cars [1];
		} else if (PlayerPrefs.GetInt ("Car") == 3) {
			activeCar = cars [2];
		}
		else if (PlayerPrefs.GetInt ("Car") == 4) {
			activeCar = cars [3];
		}else if (PlayerPrefs.GetInt ("Car") == 5) {
			activeCar = cars [4];
		}

		// All three branches do the same for levels 1 to 10. Any other LevelNo leaves the car
		// inactive and the camera target unchanged.
		if (LevelNo == 1 || LevelNo == 4 || LevelNo == 7) {
			activeCar.SetActive (true);
			MainCam.GetComponent<RCC_Camera> ().playerCar = activeCar.transform;
		} else if (LevelNo == 2 || LevelNo == 5 || LevelNo == 8) {
			activeCar.SetActive (true);
			MainCam.GetComponent<RCC_Camera> ().playerCar = activeCar.transform;
		} else if (LevelNo == 3 || LevelNo == 6 || LevelNo == 9 || LevelNo == 10) {
			activeCar.SetActive (true);
			MainCam.GetComponent<RCC_Camera> ().playerCar = activeCar.transform;
		}
		OnceRewarded = true;
	}

	public void RequestRewardBasedVideo()
	{
		rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), rewardedAdID);
	}
	// Use this for initialization
	void Start () 
	{
		// Level n from 1 to 10 uses levels[n-1] and spawnPoint[n-1]. For example, level 4 gets a
		// 250 s limit and 4 targets. This relies on Awake having chosen activeCar.
		if (LevelNo == 1) 
		{
			TimeSlider.maxValue = 300f;
			targets = 3;
			print ("targets: " + targets);
			print (LevelNo);
			levels [0].SetActive (true);
			activeCar.transform.position = spawnPoint [0].transform.position;
			activeCar.transform.rotation = spawnPoint [0].transform.rotation;
		} 
		else if (LevelNo == 2) 
		{
			TimeSlider.maxValue = 250f;
			targets = 3;
			print ("targets: " + targets);
			print (LevelNo);
			levels [1].SetActive (true);
			activeCar.transform.position = spawnPoint [1].transform.position;
			activeCar.transform.rotation = spawnPoint [1].transform.rotation;
		} 
		else if (LevelNo == 3) 
		{
			TimeSlider.maxValue = 220f;
			targets = 3;
			print ("targets: " + targets);
			print (LevelNo);
			levels [2].SetActive (true);
			activeCar.transform.position = spawnPoint [2].transform.position;
			activeCar.transform.rotation = spawnPoint [2].transform.rotation;
		}
		else if (LevelNo == 4) 
		{
			TimeSlider.maxValue = 250f;
			targets = 4;
			print ("targets: " + targets);
			print (LevelNo);
			levels [3].SetActive (true);
			activeCar.transform.position = spawnPoint [3].transform.position;
			activeCar.transform.rotation = spawnPoint [3].transform.rotation;
		}
		else if (LevelNo == 5) 
		{
			TimeSlider.maxValue = 280f;
			targets = 4;
			print ("targets: " + targets);
			print (LevelNo);
			levels [4].SetActive (true);
			activeCar.transform.position = spawnPoint [4].transform.position;
			activeCar.transform.rotation = spawnPoint [4].transform.rotation;
		}
		else if (LevelNo == 6) 
		{
			TimeSlider.maxValue = 300f;
			targets = 5;
			print ("targets: " + targets);
			print (LevelNo);
			levels [5].SetActive (true);
			activeCar.transform.position = spawnPoint [5].transform.position;
			activeCar.transform.rotation = spawnPoint [5].transform.rotation;
		}
		else if (LevelNo == 7) 
		{
			TimeSlider.maxValue = 300f;
			targets = 5;
			print ("targets: " + targets);
			print (LevelNo);
			levels [6].SetActive (true);
			activeCar.transform.position = spawnPoint [6].transform.position;
			activeCar.transform.rotation = spawnPoint [6].transform.rotation;
		} 
		else if (LevelNo == 8) 
		{
			TimeSlider.maxValue = 320f;
			targets = 6;
			print ("targets: " + targets);
			print (LevelNo);
			levels [7].SetActive (true);
			activeCar.transform.position = spawnPoint [7].transform.position;
			activeCar.transform.rotation = spawnPoint [7].transform.rotation;
		} 
		else if (LevelNo == 9) 
		{
			TimeSlider.maxValue = 400f;
			targets = 6;
			print ("targets: " + targets);
			print (LevelNo);
			levels [8].SetActive (true);
			activeCar.transform.position = spawnPoint [8].transform.position;
			activeCar.transform.rotation = spawnPoint [8].transform.rotation;
		} 
		else if (LevelNo == 10) 
		{
			TimeSlider.maxValue = 400f;
			targets = 6;
			print ("targets: " + targets);
			print (LevelNo);
			levels [9].SetActive (true);
			activeCar.transform.position = spawnPoint [9].transform.position;
			activeCar.transform.rotation = spawnPoint [9].transform.rotation;
		}
		RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
		// A setting of 1 enables steering-wheel steering and 2 enables accelerometer steering. Any
		// other value enables neither.
		RCC_Settings.Instance.useSteeringWheelForSteering = PlayerPrefs.GetInt ("Settings") == 1;
		RCC_Settings.Instance.useAccelerometerForSteering = PlayerPrefs.GetInt ("Settings") == 2;
		Once = true;
		// The shared video ad is fetched here, and its events are hooked up before the first load
		// request.
		rewardBasedVideo = RewardBasedVideoAd.Instance;
		rewardBasedVideo.OnAdRewarded+= this.HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		RequestRewardBasedVideo ();
		OnceRewarded = true;
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}

	// The video ad outlives the scene, so a destroyed manager lets go of its handlers.
	void OnDestroy()
	{
		rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
	}

	void Update()
	{
		// The timer counts scaled seconds, so it almost stops while any of the frozen states holds
		// timeScale near zero.
		TimeSlider.value += Time.deltaTime;
		if (Enemy_Health.value == Enemy_Health.maxValue) 
		{
			if (Once == true) 
			{
				enemy.transform.GetChild(0).gameObject.SetActive(true);
				Once = false;
			}
		}
		// Example: with maxValue 300 the reward panel appears from 275 s and game over fires at
		// 299.5 s. Each check fires once.
		if (TimeSlider.value > TimeSlider.maxValue - 25f && OnceRewarded == true) 
		{
			RewardedFunc ();
			OnceRewarded = false;
		}
		if (TimeSlider.value > TimeSlider.maxValue - .5f && ShowGameOver == true) 
		{
			GameOverFunc ();
			ShowGameOver = false;
		}
		// Completion comes 5 scaled seconds later, so the panel appears only if play is not frozen
		// in the meantime.
		if (targets == 0 && levelCompleteCheck == true) {
			Invoke ("LevelCompleteFunc", 5f);
			levelCompleteCheck = false;
		}
	}
	/// <summary>
	/// Switches the camera to the enemy and completes the level 2 scaled seconds later.
	/// </summary>
	private void ChangeCams()
	{
		MainCam.GetComponent<RCC_Camera> ().playerCar = enemy.transform;
		Invoke ("LevelCompleteFunc", 2f);
	}
	/// <summary>
	/// Gives the player's car control back and hides the Animator object.
	/// </summary>
	void BeforeYouGo()
	{
		Player.GetComponent<RCC_CarControllerV3> ().canControl = true;
		Animator.SetActive (false);
	}
	/// <summary>
	/// The offer panel appears only when a video is loaded. Otherwise the player goes straight to
	/// game over.
	/// </summary>
	public void ShowRewardedVideoAds()
	{
		if (this.rewardBasedVideo.IsLoaded()) 
		{
			MiniMap.SetActive (false);
			RewardPanel.SetActive (true);
		}
		else
			GameOverFunc ();
	}
	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		Time.timeScale = 1;
		// The video buys 25 more seconds, and the level goes on with its sound and coins.
		TimeSlider.value -= 25f;
		AudioListener.volume = 1;
		coins.SetActive (true);
		MiniMap.SetActive (true);
		RewardPanel.SetActive (false);
		GameOverPanel.SetActive (false);
	}
	/// <summary>
	/// Asks for the next video right after showing this one, so a later offer can find one loaded.
	/// </summary>
	public void YeahGimmeExtraTime()
	{
		rewardBasedVideo.Show ();
		this.RequestRewardBasedVideo ();
	}
	/// <summary>
	/// Declining the offer ends the game.
	/// </summary>
	public void NahFuckyou()
	{
		GameOverFunc ();
	}
	/// <summary>
	/// Game over runs only on a close without the reward, since the reward handler takes RewardPanel down.
	/// </summary>
	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		if (RewardPanel.activeSelf)
			GameOverFunc ();
		print ("saaszxss");
	}

	/// <summary>
	/// Shows the game-over panel along with a Unity Ads ad, then freezes and mutes play. Hiding
	/// RewardPanel here means the close handler will not run game over a second time.
	/// </summary>
	void GameOverFunc()
	{
		coins.SetActive (false);
		GameOverPanel.SetActive (true);
		MiniMap.SetActive (false);
		Advertisement.Show ();
		print ("Game Over");
		Time.timeScale = 0.0001f;
		AudioListener.volume = 0;
		RewardPanel.SetActive (false);
	}

	/// <summary>
	/// Holds play still while the extra-time offer is on screen.
	/// </summary>
	void RewardedFunc()
	{
		coins.SetActive (false);
		MiniMap.SetActive (false);
		Time.timeScale = 0.0001f;
		AudioListener.volume = 0;
		RewardPanel.SetActive (true);
	}
	/// <summary>
	/// Reverses every step of RewardedFunc.
	/// </summary>
	void RewardedCancelFunc()
	{
		coins.SetActive (true);
		MiniMap.SetActive (true);
		Time.timeScale = 1;
		AudioListener.volume = 1;
		RewardPanel.SetActive (false);
	}
	void LevelCompleteFunc()
	{
		print ("Level Complete");
		MiniMap.SetActive (false);
		print (PlayerPrefs.GetInt ("Passed"));
		print (PlayerPrefs.GetInt ("Level"));
		// Progress moves only when playing the furthest unlocked level. With Passed 3 and Level 3,
		// Passed becomes 4. With Passed 4 and Level 2, nothing changes.
		if (PlayerPrefs.GetInt ("Passed") == PlayerPrefs.GetInt ("Level")) 
		{
			PlayerPrefs.SetInt ("Passed", PlayerPrefs.GetInt ("Passed") + 1);
		}
		coins.SetActive (false);
		LevelCompletePanel.SetActive (true);
		Time.timeScale = 0.0001f;
		AudioListener.volume = 0;
		// The next interstitial is requested right after showing one, as Pause does too.
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}

	public void Pause()
	{
		coins.SetActive (false);
		MiniMap.SetActive (false);
		// Uses 0.00001, which is ten times lower than the other frozen states, and Resume sets it
		// back to 1.
		Time.timeScale = 0.00001f;
		PausePanel.SetActive (true);
		AudioListener.volume = 0;
		GoogleMobileAdsScript.Instance.ShowInterstitial ();
		GoogleMobileAdsScript.Instance.RequestInterstitial ();
	}

	public void Resume()
	{
		coins.SetActive (true);
		MiniMap.SetActive (true);
		Time.timeScale = 1;
		PausePanel.SetActive (false);
		AudioListener.volume = 1;
	}
	public void Restart()
	{
		// Levels 1, 4 and 7 reload "GamePlay", levels 2, 5 and 8 reload "GamePlay 1", and levels
		// 3, 6, 9 and 10 reload "GamePlay 2". Any other level loads nothing, though time and sound
		// are still restored.
		if (PlayerPrefs.GetInt ("Level") == 1 || PlayerPrefs.GetInt ("Level") == 4 || PlayerPrefs.GetInt ("Level") == 7) 
		{
			Application.LoadLevelAsync ("GamePlay");
		} 
		else if (PlayerPrefs.GetInt ("Level") == 2 || PlayerPrefs.GetInt ("Level") == 5 || PlayerPrefs.GetInt ("Level") == 8) 
		{
			Application.LoadLevelAsync ("GamePlay 1");
		} 
		else if (PlayerPrefs.GetInt ("Level") == 3 || PlayerPrefs.GetInt ("Level") == 6 || PlayerPrefs.GetInt ("Level") == 9 || PlayerPrefs.GetInt ("Level") == 10) 
		{
			Application.LoadLevelAsync ("GamePlay 2");
		}
		Time.timeScale = 1;
		AudioListener.volume = 1;
	}

	public void MainMenu()
	{
		Next = 0;
		Application.LoadLevel (1);
	}

	public void NextFunc()
	{
		Next = 1;
		Application.LoadLevel (1);
	}

	public void RateUsFunc()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.sampleapp");
	}

	public static GameManager instance;
}
