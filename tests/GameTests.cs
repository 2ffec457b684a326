/*
 * Drives the game with the command lines a player would type into Program, and checks what they
 * print and what PlayerPrefs holds. Every test starts with Boot, directly or through Level, which
 * empties PlayerPrefs, resets GameManager.Next, points the console at one writer and reboots; Play
 * then clears that writer, so each call returns only the output of its own lines. Scene loads and
 * timers move only as frames run, so results are checked after wait lines counted in 0.05 s
 * frames.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test has its own writer.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	// A new run with no saved progress: the boot and the menu, then the player's lines.
	string Boot(params string[] lines)
	{
		// Saved progress and the static GameManager.Next would otherwise carry over from an
		// earlier test in the same process.
		PlayerPrefs.DeleteAll();
		GameManager.Next = 0;
		// The console is redirected before Boot, so the boot's own prints land here and are then
		// cleared by Play.
		Console.SetOut(output);
		Program.Boot();
		return Play(lines);
	}

	// What the lines print, and nothing before them.
	string Play(params string[] lines)
	{
		output.GetStringBuilder().Clear();
		foreach (var line in lines)
			Program.Do(line);
		return output.ToString();
	}

	string Level(int level, params string[] lines)
	{
		// Level N with the default car: pick the level, press Select, then four frames for the
		// load and the level scripts' first frames.
		Boot("MenuManager.PlayLevel " + level, "MenuManager.SelectButton", "wait 0.2");
		return Play(lines);
	}

	[Fact]
	public void MenuOpensWithCoinsAndTheUnlockedLevels()
	{
		var shown = Boot("show");
		Assert.Contains("Canvas/Coins \"0\"", shown);
		// The newline right after the name means the object has nothing to report beyond its path.
		Assert.Contains("Canvas/Mainmenu\n", shown);
		Assert.DoesNotContain("LevelSelection", shown);
		// Progress is written after the menu is up, so the menu is reloaded and given two frames
		// to read it.
		PlayerPrefs.SetInt("Passed", 3);
		GameManager.Next = 1;
		Application.LoadLevel(1);
		shown = Play("wait 0.1", "show");
		Assert.DoesNotContain("Mainmenu", shown);
		Assert.Contains("Canvas/LevelSelection/Level3 button on", shown);
		Assert.Contains("Canvas/LevelSelection/Level4 button off", shown);
	}

	[Fact]
	public void MenuOpensWithPassedPastTheLastLevel()
	{
		Boot();
		PlayerPrefs.SetInt("Passed", 11);
		Application.LoadLevel(1);
		var shown = Play("wait 0.1", "MenuManager.Play", "show");
		// A script's exception would be printed with its type name, so no Exception in the output
		// means the out-of-range Passed value was handled.
		Assert.DoesNotContain("Exception", shown);
		Assert.Contains("Canvas/LevelSelection/Level10 button on", shown);
	}

	[Fact]
	public void PlayOpensLevelSelectionWithAnInterstitial()
	{
		var shown = Boot("MenuManager.Play", "show");
		// The interstitial line is printed only when the ad was loaded before Show.
		Assert.Contains("interstitial YOUR_INTERSTITIAL_AD_ID shown", shown);
		Assert.Contains("Canvas/LevelSelection/Level1 button on", shown);
		Assert.DoesNotContain("Mainmenu", shown);
	}

	[Fact]
	public void ShowroomStepsThroughTheFiveCars()
	{
		var shown = Boot("MenuManager.SelectLevel 1", "MenuManager.Next", "MenuManager.Next", "MenuManager.Next", "MenuManager.Next", "show");
		// Four Next presses from Car1 reach Car5; the two-space indent and bare name mark an
		// active root object.
		Assert.Contains("  Car5\n", shown);
		shown = Play("MenuManager.Next", "MenuManager.Back", "show");
		Assert.Contains("  Car4\n", shown);
		Assert.DoesNotContain("Car5", shown);
		Assert.DoesNotMatch("  Car[0-9]\n", Play("MenuManager.BackToMain", "show"));
	}

	[Fact]
	public void PickALevelStoresItAndOpensCarSelection()
	{
		var shown = Boot("MenuManager.PlayLevel 2", "show");
		Assert.Contains("Canvas/carSelection/1\n", shown);
		// The trailing comma in the PlayerPrefs line keeps Level 2 from matching a longer number.
		Assert.Contains("Level 2,", shown);
		shown = Play("MenuManager.SelectLevel 3", "show");
		Assert.Contains("  Car1\n", shown);
		Assert.Contains("Level 3,", shown);
	}

	[Fact]
	public void CarShopSwitchesBuysAndSelects()
	{
		Boot("MenuManager.PlayLevel 1", "MenuManager.thisWeapon 1", "MenuManager.NextWeapon 2");
		// Set after Boot, which wipes PlayerPrefs; car 2 costs 400, so 1000 coins leave 600.
		PlayerPrefs.SetInt("Coins", 1000);
		var shown = Play("MenuManager.BuyWeapon Buy", "MenuManager.SelectWeapon Select", "show");
		Assert.Contains("  Car2\n", shown);
		Assert.DoesNotContain("carSelection/1", shown);
		Assert.DoesNotContain("carSelection/2/Buy", shown);
		Assert.DoesNotContain("carSelection/2/GunPrice/Price", shown);
		// Find returns only active objects, so this is the Select image of the one visible panel.
		Assert.True(GameObject.Find("Select").GetComponent<Image>().enabled);
		Assert.Contains("Canvas/Coins \"600\"", shown);
		Assert.Contains("Coins 600, Passed 1, Level 1, Car 2,", shown);
		shown = Play("MenuManager.thisWeapon 2", "MenuManager.PrevWeapon 1", "show");
		Assert.Contains("  Car1\n", shown);
		Assert.Contains("carSelection/1/Buy button on", shown);
	}

	[Fact]
	public void TooFewCoinsBuyNothing()
	{
		var shown = Boot("MenuManager.PlayLevel 1", "MenuManager.BuyWeapon Buy", "show");
		Assert.Contains("carSelection/1/Buy button on", shown);
		// Car 1 costs 200 and the run holds 0 coins, so the purchase is expected to fail.
		Assert.Contains("carSelection/1/GunPrice/Price \"200\"", shown);
		Assert.Contains("Coins 0,", shown);
	}

	[Fact]
	public void SelectButtonLoadsTheLevelsScene()
	{
		var shown = Boot("MenuManager.PlayLevel 2", "MenuManager.SelectButton", "show");
		Assert.Contains("Canvas/Loading \"Loading...\"", shown);
		// Two frames run the pending load; the scene asserted for level 2 is GamePlay 1.
		shown = Play("wait 0.1", "show");
		Assert.Contains("interstitial", shown);
		Assert.Contains("scene GamePlay 1,", shown);
	}

	[Fact]
	public void LevelSetupPutsTheChosenCarAtItsSpawnPoint()
	{
		Boot("MenuManager.PlayLevel 2", "MenuManager.thisWeapon 1", "MenuManager.NextWeapon 3", "MenuManager.SelectWeapon Select", "MenuManager.SelectButton");
		var shown = Play("wait 0.2", "show");
		Assert.Contains("targets: 3", shown);
		// (20, 0, 0) is Spawn2's position in Program's Level, where level 2 is expected to place
		// car 3.
		Assert.Contains("camera on PlayerCar3 at (20, 0, 0)", shown);
		Assert.Contains("  Level2\n", shown);
		Assert.Matches("TimeSlider slider [0-9.]+/250\n", shown);
	}

	[Fact]
	public void HitsDamageAndTheLastOneWrecks()
	{
		var shown = Level(1, "hit Opponent1 40", "hit Opponent1 40", "show");
		Assert.Single(Regex.Matches(shown, "Canvas/DamageText\\(Clone\\) \"40  Hit\""));
		Assert.Contains("Level1/Opponent1/Damage slider 0.8/1", shown);
		Assert.Contains("Level1/Opponent1/Flame", shown);
		Assert.Contains("Level1/Opponent1/Crash Sound AudioSource playing", shown);
		Assert.DoesNotContain("targets: 2", shown);
		Assert.Contains("Coins 0,", shown);
		// wait 4.9 is 98 frames; the reward and the drop to two targets are expected by then, and
		// the wreck's removal only after 4 more frames.
		shown = Play("hit Opponent1 20", "wait 4.9", "show");
		Assert.Contains("targets: 2", shown);
		Assert.Contains("Canvas/Coins \"100\"", shown);
		Assert.False(GameObject.Find("Opponent1").GetComponent<RCC_CarControllerV3>().enabled);
		Assert.False(GameObject.Find("Opponent1").GetComponent<RCC_AICarController>().enabled);
		Assert.DoesNotContain("Opponent1", Play("wait 0.2", "show"));
	}

	[Fact]
	public void SteeringChoiceReachesTheLevel()
	{
		var shown = Boot("MenuManager.Steering", "MenuManager.PlayLevel 1", "MenuManager.SelectButton", "wait 0.2", "show");
		Assert.Contains("Settings 1", shown);
		Assert.Contains("steering wheel True, accelerometer False", shown);
	}

	[Fact]
	public void LastWreckCompletesTheLevelAndRaisesPassedOnlyForTheFurthest()
	{
		// Three wrecks and 98 frames are not enough for the completion panel; 4 more frames, 5.1 s
		// in all, bring it.
		var shown = Level(1, "hit Opponent1 100", "hit Opponent2 100", "hit Opponent3 100", "wait 4.9", "show");
		Assert.DoesNotContain("LevelCompletePanel", shown);
		shown = Play("wait 0.2", "show");
		Assert.Contains("Level Complete", shown);
		Assert.Contains("Canvas/LevelCompletePanel", shown);
		Assert.Contains("interstitial", shown);
		Assert.Contains("Passed 2,", shown);
		// Replaying level 1 once Passed has reached 2 is expected to leave it at 2.
		shown = Play("GameManager.Restart", "wait 0.2", "hit Opponent1 100", "hit Opponent2 100", "hit Opponent3 100", "wait 5.1", "show");
		Assert.Contains("Canvas/LevelCompletePanel", shown);
		Assert.Contains("Passed 2,", shown);
	}

	[Fact]
	public void TimeRunningOutOffersARewardOnce()
	{
		// Nothing after 274 s; one more second brings the reward offer and a near-zero time scale.
		Assert.DoesNotContain("RewardPanel", Level(1, "wait 274", "show"));
		var shown = Play("wait 1", "show");
		Assert.Contains("Canvas/RewardPanel", shown);
		Assert.Contains("time scale 0.0001,", shown);
		shown = Play("GameManager.NahFuckyou", "wait 1", "show");
		Assert.Contains("Canvas/GameOverPanel", shown);
		Assert.DoesNotContain("RewardPanel", shown);
		Assert.Single(Regex.Matches(shown, "Unity Ads: video shown"));
		// The rewarded video raises its reward and closed events at once when shown, so play is
		// expected to resume within the same line.
		shown = Level(1, "wait 276", "GameManager.YeahGimmeExtraTime", "wait 1", "show");
		Assert.Contains("rewarded video YOUR_REWARDED_AD_ID shown", shown);
		Assert.Contains("time scale 1, volume 1", shown);
		Assert.Contains("Canvas/Coins", shown);
		Assert.DoesNotContain("Panel", shown);
		// The extra time is checked from both sides: no Game Over in 24 more seconds, exactly one
		// once 49 have passed.
		Assert.DoesNotContain("Game Over", Play("wait 24"));
		shown = Play("wait 25", "show");
		Assert.Single(Regex.Matches(shown, "Game Over"));
		Assert.Contains("Canvas/GameOverPanel", shown);
		Assert.DoesNotContain("RewardPanel", shown);
		// A restarted level's video reaches only the manager of the scene now loaded.
		shown = Play("GameManager.Restart", "wait 0.2", "wait 276", "GameManager.YeahGimmeExtraTime", "show");
		Assert.Contains("time scale 1, volume 1", shown);
		Assert.DoesNotContain("Panel", shown);
	}

	[Fact]
	public void PauseAndResume()
	{
		var shown = Level(1, "GameManager.Pause", "show");
		// A float of 0.00001 prints as 1E-05 under the invariant culture.
		Assert.Contains("time scale 1E-05, volume 0", shown);
		Assert.Contains("Canvas/PausePanel", shown);
		Assert.Contains("interstitial", shown);
		shown = Play("GameManager.Resume", "show");
		Assert.Contains("time scale 1, volume 1", shown);
		Assert.DoesNotContain("PausePanel", shown);
	}

	[Fact]
	public void AfterALevelRestartMainMenuAndNext()
	{
		var shown = Level(2, "hit Opponent1 50", "GameManager.Restart", "wait 0.2", "show");
		Assert.Contains("scene GamePlay 1,", shown);
		// Restart rebuilds the scene, so the earlier hit's damage is gone.
		Assert.Contains("Level2/Opponent1/Damage slider 0/1", shown);
		shown = Play("GameManager.MainMenu", "wait 0.1", "show");
		Assert.Contains("Canvas/Mainmenu\n", shown);
		shown = Play("MenuManager.PlayLevel 2", "MenuManager.SelectButton", "wait 0.2", "GameManager.NextFunc", "wait 0.1", "show");
		Assert.Contains("Canvas/LevelSelection\n", shown);
		Assert.DoesNotContain("Mainmenu", shown);
	}

	[Fact]
	public void LinksOpenAndQuitAllEndsTheGame()
	{
		// OpenURL and the Heyzap interstitial only print, so these calls are checked by their
		// lines.
		var shown = Boot("MenuManager.RateUs", "MenuManager.More", "MenuManager.Quit");
		Assert.Contains("Opening https://play.google.com/store/apps/details?id=com.example.game", shown);
		Assert.Contains("Opening https://play.google.com/store/apps/dev?id=", shown);
		Assert.Contains("Heyzap: interstitial shown", shown);
		Assert.Contains("Opening https://play.google.com/store/apps/details?id=com.example.sampleapp", Level(1, "GameManager.RateUsFunc"));
		// QuitAll runs in a separate process of the example build, since Application.Quit calls
		// Environment.Exit and would end the test host; Example.dll must sit beside the test
		// assembly.
		var game = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true });
		game.StandardInput.WriteLine("MenuManager.QuitAll");
		game.StandardInput.WriteLine("show");
		game.StandardInput.Close();
		// No scene line means the process ended before the show command ran.
		Assert.DoesNotContain("scene", game.StandardOutput.ReadToEnd());
		game.WaitForExit();
		Assert.Equal(0, game.ExitCode);
	}
}
