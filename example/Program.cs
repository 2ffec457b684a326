// The engine's part: boots the game, builds the scenes in code with the inspector values the
// scripts read, runs the frames and takes the player's actions from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One frame advances 0.05 s of unscaled time, so every wait counts in whole frames of this
	/// length: one second is 20 frames.
	/// </summary>
	const float FrameSeconds = 0.05f;

	public static void Main()
	{
		// The menu already stands before the first line is read; end of input ends the loop and
		// the program.
		Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
			Do(line);
	}

	public static void Boot()
	{
		// The invariant culture makes float.Parse take a dot and printed floats use one, whatever
		// the machine's locale, so command lines and show output read the same everywhere.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Boot can run many times in one process, as the tests do, so every object left from an
		// earlier run, kept ones included, is dropped first.
		SceneManager.objects.Clear();
		// Index 1 builds the menu and indices 2 to 4 all build a level; index 0 has no builder, so
		// loading it would only clear the scene.
		SceneManager.scenes = new (string, Action)[] { ("Boot", null), ("MainMenu", Menu), ("GamePlay", Level), ("GamePlay 1", Level), ("GamePlay 2", Level) };
		Make("GoogleMobileAds").AddComponent<GoogleMobileAdsScript>().interstitialAdID = "YOUR_INTERSTITIAL_AD_ID";
		// This only marks scene 1 as pending; the menu is built at the end of the next frame.
		Application.LoadLevel(1);
		// Two frames: the first wakes the ad object and builds the menu at its end, and the second
		// runs Awake, Start and Update for the menu's scripts.
		Wait(2 * FrameSeconds);
	}

	public static void Do(string line)
	{
		// Runs of spaces count as one separator, and a blank line does nothing.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		// hit sends OnCollisionEnter to every script on the named object, with the first active
		// Player-tagged object as the other party and the speed as the x of the relative velocity:
		// hit Opponent1 40 gives (40, 0, 0).
		try
		{
			if (words[0] == "show")
				Show();
			else if (words[0] == "wait")
				Wait(float.Parse(words[1]));
			else if (words[0] == "hit")
				Named(words[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.FindGameObjectWithTag("Player"), relativeVelocity = new Vector3(float.Parse(words[2]), 0, 0) });
			else
				Tap(words);
		}
		catch (Exception e)
		{
			// A bad line never stops the loop: a missing word, an unknown type or object, or a
			// throwing call is printed, and for a reflected call the inner exception's message
			// replaces the wrapper's.
			Console.WriteLine("cannot do \"" + line + "\": " + (e.InnerException ?? e).Message);
		}
	}

	static void Wait(float seconds)
	{
		// Seconds are rounded to whole frames: wait 0.12 is 2.4 frames, so 2 run, and wait 0.02
		// runs none.
		for (int n = (int)Math.Round(seconds / FrameSeconds); n > 0; n--)
			SceneManager.Frame(FrameSeconds);
	}

	// A button's On Click: a public method of the scene's component of that type.
	static void Tap(string[] words)
	{
		var call = words[0].Split('.');
		// The type must exist in the game's assembly; the first such component on an active object
		// is used, and when there is none the null fails on the next line, inside Do's catch.
		var component = UnityEngine.Object.FindObjectOfType(typeof(GameManager).Assembly.GetType(call[0], true));
		var method = component.GetType().GetMethod(call[1]);
		// Every GameObject parameter gets the object named by the second word and every other
		// parameter that word as an int, so MenuManager.BuyWeapon Buy passes the active object
		// named Buy.
		method.Invoke(component, method.GetParameters().Select(p => p.ParameterType == typeof(GameObject) ? Named(words[1]) : (object)int.Parse(words[1])).ToArray());
	}

	// An object of the scene by name, active ones first, as an inspector reference reaches hidden ones too.
	static GameObject Named(string name)
	{
		// OrderBy is stable, so among objects of one name the active ones come first and each
		// group keeps creation order.
		return SceneManager.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault() ?? throw new ArgumentException("no object named " + name);
	}

	static void Show()
	{
		Console.WriteLine("scene " + SceneManager.current + ", time scale " + Time.timeScale + ", volume " + AudioListener.volume);
		// A line that ends right after the path belongs to an object with no text, slider, button
		// or playing sound.
		foreach (var o in SceneManager.objects.Where(o => o.activeInHierarchy))
		{
			var text = o.GetComponent<Text>();
			var slider = o.GetComponent<Slider>();
			var button = o.GetComponent<Button>();
			// A slider value prints with at most two decimals: 1/3 prints 0.33.
			Console.WriteLine("  " + Path(o.transform) + (text != null ? " \"" + text.text + "\"" : "") + (slider != null ? " slider " + slider.value.ToString("0.##") + "/" + slider.maxValue : "")
				+ (button != null ? (button.interactable ? " button on" : " button off") : "") + (o.GetComponent<AudioSource>()?.isPlaying == true ? " playing" : ""));
		}
		var camera = (RCC_Camera)UnityEngine.Object.FindObjectOfType(typeof(RCC_Camera));
		// The bool conversion makes a destroyed camera count as missing.
		if (camera && camera.playerCar)
			Console.WriteLine("camera on " + camera.playerCar.name + " at " + camera.playerCar.position);
		Console.WriteLine(string.Join(", ", new[] { "Coins", "Passed", "Level", "Car", "Settings" }.Select(k => k + " " + PlayerPrefs.GetInt(k))));
		Console.WriteLine("steering wheel " + RCC_Settings.Instance.useSteeringWheelForSteering + ", accelerometer " + RCC_Settings.Instance.useAccelerometerForSteering);
	}

	static string Path(Transform t)
	{
		// Builds the path from the root down by recursion, as in Canvas/LevelSelection/Level3.
		return (t.parent != null ? Path(t.parent) + "/" : "") + t.name;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		var o = new GameObject(name);
		if (parent != null)
			o.transform.SetParent(parent.transform, false);
		o.SetActive(active);
		return o;
	}

	static void Menu()
	{
		// The MenuManager fields are filled before any frame runs, so they are in place when its
		// Awake and Start run.
		var menu = Make("MenuManager").AddComponent<MenuManager>();
		var canvas = Make("Canvas");
		menu.Mainmenu = Make("Mainmenu", canvas);
		menu.LevelSelection = Make("LevelSelection", canvas);
		menu.carSelection = Make("carSelection", canvas, false);
		menu.Levels = Enumerable.Range(1, 10).Select(i => Make("Level" + i, menu.LevelSelection).AddComponent<Button>()).ToArray();
		foreach (var level in menu.Levels)
			level.interactable = false;
		menu.Cars = Enumerable.Range(1, 5).Select(i => Make("Car" + i)).ToArray();
		for (int i = 1; i <= 5; i++)
		{
			var panel = Make(i.ToString(), menu.carSelection, i == 1);
			Make("Buy", panel).AddComponent<Button>();
			var price = Make("GunPrice", panel);
			price.AddComponent<Image>();
			// Car i costs 200 times i: 200 for car 1, up to 1000 for car 5.
			Make("Price", price).AddComponent<Text>().text = (200 * i).ToString();
			Make("DollarSign", price).AddComponent<Text>().text = "$";
			Make("Select", panel).AddComponent<Image>().enabled = false;
		}
		menu.coins = Make("Coins", canvas).AddComponent<Text>();
		var loading = Make("Loading", canvas, false);
		menu.Loading = loading.AddComponent<Text>();
		menu.Loading.text = "Loading...";
		loading.AddComponent<loadingGamePlay>().loadSlider = Make("LoadSlider", loading).AddComponent<Slider>();
	}

	static void Level()
	{
		var camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<RCC_Camera>();
		var canvas = Make("Canvas");
		canvas.tag = "Canvas";
		canvas.AddComponent<FloatingTextController>();
		var game = Make("GameManager").AddComponent<GameManager>();
		game.MainCam = camera;
		game.rewardedAdID = "YOUR_REWARDED_AD_ID";
		// FindGameObjectWithTag skips inactive objects, so hit's other party is whichever of these
		// cars is active.
		game.cars = Enumerable.Range(1, 5).Select(i => Make("PlayerCar" + i, null, false)).ToArray();
		foreach (var car in game.cars)
			car.tag = "Player";
		game.activeCar = game.cars[0];
		game.coins = Make("Coins", canvas);
		var coins = game.coins.AddComponent<Text>();
		game.TimeSlider = Make("TimeSlider", canvas).AddComponent<Slider>();
		game.Enemy_Health = Make("EnemyHealth", canvas).AddComponent<Slider>();
		game.MiniMap = Make("MiniMap", canvas);
		game.PausePanel = Make("PausePanel", canvas, false);
		game.LevelCompletePanel = Make("LevelCompletePanel", canvas, false);
		game.GameOverPanel = Make("GameOverPanel", canvas, false);
		game.RewardPanel = Make("RewardPanel", canvas, false);
		game.spawnPoint = Enumerable.Range(1, 10).Select(i => Make("Spawn" + i, null, false)).ToArray();
		for (int i = 0; i < 10; i++)
			game.spawnPoint[i].transform.position = new Vector3(10 * (i + 1), 0, 0);
		game.levels = Enumerable.Range(1, 10).Select(i => Make("Level" + i, null, false)).ToArray();
		foreach (var level in game.levels)
			for (int i = 1; i <= 6; i++)
			{
				var opponent = Make("Opponent" + i, level);
				var hit = opponent.AddComponent<GetSideHit>();
				hit.Damage = Make("Damage", opponent).AddComponent<Slider>();
				hit.flame = Make("Flame", opponent, false);
				hit.EnterSliderValue = 1;
				hit.crashClips = new[] { new AudioClip { name = "Crash" } };
				// All sixty opponents share the canvas Coins text.
				hit.coins = coins;
				opponent.AddComponent<RCC_CarControllerV3>();
				opponent.AddComponent<RCC_AICarController>();
			}
	}
}
