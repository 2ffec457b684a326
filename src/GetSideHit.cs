/*
 * Tracks damage on a target car as the player's car hits it: it adds damage from impact speed,
 * plays a crash sound, shows hit text, sets the car on fire and finally wrecks it. A wreck pays
 * coins and lowers GameManager.targets.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetSideHit : MonoBehaviour 
{
	public Slider Damage;
	public GameObject flame;
	private GameObject Player;
	public float EnterSliderValue;
	private AudioSource crashSound;
	public AudioClip[] crashClips;
	private bool CanDisplay;
	private bool wrecked;
	public Text coins;
	void Start()
	{
		coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
		wrecked = false;
		// Thresholds below are absolute slider values, so EnterSliderValue limits how far damage
		// can rise.
		Damage.maxValue = EnterSliderValue;
		CanDisplay = true;
		Player = GameObject.FindGameObjectWithTag ("Player");
	}
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Player") 
		{
			// Damage grows by impact speed over 100, so a hit at 50 adds 0.5.
			Damage.value += (col.relativeVelocity.magnitude / 100);
			int v = (int)(col.relativeVelocity.magnitude);
			string hitText = v.ToString () + "  Hit";
			// Hit text shows at most once every 1.5 s until ChangeBool re-enables it.
			if (v > 0 && CanDisplay == true) {
				FloatingTextController.CreateFloatingText (hitText, Player.transform);
				Invoke ("ChangeBool", 1.5f);
				CanDisplay = false;
			}
			// A new crash audio source is created on each player hit, using a random clip.
			crashSound =  RCC_CreateAudioSource.NewAudioSource(gameObject , "Crash Sound AudioSource" , 5f , 20f , 0.5f , crashClips[Random.Range(0, crashClips.Length)] , false , true , true);
			if(!crashSound.isPlaying)
				crashSound.Play();
		}
		if (Damage.value > .75f) 
		{
			flame.SetActive (true);
		}


		// Past 0.98 the car stops driving, and it is destroyed 5 s after the first wreck.
		if (Damage.value > .98f) 
		{
			this.GetComponent<RCC_CarControllerV3> ().enabled = false;
			this.GetComponent<RCC_AICarController> ().enabled = false;
			// wrecked makes sure the target count drops once and 100 coins are paid once per car.
			if (wrecked == false) {
				GameManager.targets--;
				print ("targets: " + GameManager.targets);
				Invoke ("DestroyFunc", 5f);
				PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins") + 100);
				coins.text = PlayerPrefs.GetInt ("Coins", 0).ToString ();
				wrecked = true;
			}
		}
	}
	void ChangeBool()
	{
		CanDisplay = true;
	}
	void DestroyFunc()
	{
		Destroy (this.gameObject);
	}
}
