/*
 * Drives the title menu through TitleScreenController methods named with the T prefix, plus input,
 * click and numeric steps. It then checks the current panel, PlayerPrefs values and the Host call
 * record. Tests that need a returning player call Saved before Run so Awake sees existing save
 * data. All others start from GameTest's empty prefs and take the first-run path. Panel reads the
 * main PanelManager's current panel by name, and Pref reads float and int prefs alike.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleMenuTests : GameTest
{
	/// <summary>
	/// Joined to a method name to form a Do step such as TitleScreenController.ToOptions.
	/// </summary>
	const string T = "TitleScreenController.";

	static string Panel() { return Get<UIPanelManager>("PanelManager").CurrentPanel.name; }
	/// <summary>
	/// GetFloat falls back to its default when the key holds no float, and the default here is the
	/// int value, so one read serves both kinds of key and gives 0 when neither is stored.
	/// </summary>
	static float Pref(string key) { return PlayerPrefs.GetFloat(key, PlayerPrefs.GetInt(key)); }

	// A later run: saved data exists, so Awake only tops it up.
	static void Saved() { PlayerPrefs.SetInt("Continue", 1); }

	[Fact]
	public void FirstRunSetsUpSaveDataAndYouSureResetsIt()
	{
		Run("TitleMenu", "1");
		Assert.Equal("Main Panel", Panel());
		// On a first run Awake writes FirstPlay 1, the starting GunAmmo 20 and DataVerified 2.
		Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
		Assert.Equal(20, PlayerPrefs.GetInt("GunAmmo"));
		Assert.Equal(2, PlayerPrefs.GetInt("DataVerified"));
		// Coins are set after startup so the reset has something to clear, and the wallet text
		// must follow it to 0.
		PlayerPrefs.SetInt("PlayerCoins", 500);
		Do(T + "YouSure");
		Assert.Equal("You Sure Panel", Panel());
		Do(T + "ResetGameData");
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerCoins"));
		Assert.Equal("0", Text("Text_Wallet"));
		Assert.Equal("Main Panel", Panel());
	}

	[Fact]
	public void LaterRunTopsUpSaveDataAndFireTvOverridesControlsAndFog()
	{
		Saved();
		// GunAmmo 5 must survive the top-up while the missing LaserAmmo is filled with 20;
		// FirstPlay is not created on a later run.
		PlayerPrefs.SetInt("GunAmmo", 5);
		PlayerPrefs.SetInt("ControlsVisible", 1);
		PlayerPrefs.SetFloat("FogOn", 0f);
		// With the AFTB device model, the saved ControlsVisible 1 and FogOn 0 become 0 and 1, and
		// the console main panel is shown.
		Run("SystemInfo.deviceModel=Amazon AFTB", "TitleMenu", "1");
		Assert.Equal(5, PlayerPrefs.GetInt("GunAmmo"));
		Assert.Equal(20, PlayerPrefs.GetInt("LaserAmmo"));
		Assert.Equal(2, PlayerPrefs.GetInt("DataVerified"));
		Assert.False(PlayerPrefs.HasKey("FirstPlay"));
		Assert.Equal(0, PlayerPrefs.GetInt("ControlsVisible"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("FogOn"));
		Assert.Equal("Main Panel Console", Panel());
	}

	[Fact]
	public void NavigationMovesBetweenPanelsAndTutorialPagesWrap()
	{
		Run("TitleMenu", "1", T + "ToExtras", T + "ToCredits");
		Assert.Equal("Credits Panel", Panel());
		Assert.True(Called("Characters: animation BothDown"));
		// Button1 is held for 2 steps. Its release goes back from Credits to Extras, leaves the
		// Extras manager on its Back Panel and plays the back sound.
		Do("press:Button1", "2", "release:Button1");
		Assert.Equal("Extras Panel", Panel());
		Assert.Equal("Back Panel", Get<UIPanelManager>("ExtrasPanelManager").CurrentPanel.name);
		Assert.True(Called("Sound_BackButton: sound"));
		Do(T + "GoBack");
		Assert.Equal("Main Panel", Panel());
		Assert.Equal("Main Panel", Get<UIPanelManager>("ExtrasPanelManager").CurrentPanel.name);
		// Previous from the first tutorial page wraps to the last, at x -1200, and Next from there
		// wraps back to 0. Both are checked to two decimals after 70 steps.
		Do(T + "ToTutorial", T + "TutorialScrollPrevious", "70");
		Assert.Equal(-1200f, Obj("TutorialScrollContainer").transform.localPosition.x, 2);
		Do(T + "TutorialScrollNext", "70");
		Assert.Equal(0f, Obj("TutorialScrollContainer").transform.localPosition.x, 2);
	}

	[Fact]
	public void OptionsAdjustVolumeAndCameraWithIndicators()
	{
		// From 1, one VolumeDown gives 0.8 and one CameraLeft gives 0.95. The indicators count
		// steps up from each minimum: 0.8 / 0.2 = 4 for volume and (0.95 - 0.9) / 0.05 = 1 for the
		// camera.
		Run("TitleMenu", "1", T + "ToOptions", T + "VolumeDown", T + "CameraLeft");
		Assert.Equal("Option Panel", Panel());
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("MusicVolume"), 4);
		Assert.Equal(0.8f, AudioListener.volume, 4);
		Assert.Equal(0.95f, PlayerPrefs.GetFloat("CameraDistance"), 4);
		Assert.True(Shown("MusicVolume Step4"));
		Assert.False(Shown("MusicVolume Step5"));
		Assert.True(Shown("CameraDistance Step1"));
		Assert.False(Shown("CameraDistance Step2"));
	}

	// Each toggle shows state 1 for a saved 0 and writes the inverse of its new state back.
	[Theory]
	[InlineData("JoystickToggleScript", "JoystickControls")]
	[InlineData("ControlsOnToggleScript", "ControlsVisible")]
	[InlineData("EffectOnToggleScript", "FogOn")]
	[InlineData("SoundToggleScript", "MusicVolume")]
	public void OptionTogglesShowTheSavedFlagInverted(string toggle, string key)
	{
		Run("TitleMenu", "1");
		bool isFloat = key == "FogOn" || key == "MusicVolume";
		// Trace for saved 0: the toggle shows 1, the click moves it to 0 and writes 1, so Pref
		// reads 1 - saved. Saved 1 runs the same way and ends at 0.
		foreach (int saved in new[] { 0, 1 })
		{
			// FogOn and MusicVolume are stored as floats and the other keys as ints, so the write
			// uses the matching setter.
			if (isFloat)
				PlayerPrefs.SetFloat(key, saved);
			else
				PlayerPrefs.SetInt(key, saved);
			// Options are opened again after each write so the toggle reads the value just stored.
			Do(T + "ToOptions");
			Assert.Equal(1 - saved, Get<UIStateToggleBtn>(toggle).StateNum);
			Do("click:" + toggle);
			Assert.Equal(1 - saved, Pref(key));
		}
	}

	[Fact]
	public void VolumeAndCameraStayWithinTheirRanges()
	{
		// Both values already sit at their top of 1, so VolumeUp and CameraRight leave them there.
		Run("TitleMenu", "1", T + "VolumeUp", T + "CameraRight");
		Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(1f, PlayerPrefs.GetFloat("CameraDistance"));
		// Six steps of 0.2 down from 1 reach 0 after five and stay there. Three camera steps give
		// 0.95, then 0.9, then hold at 0.9, which puts both indicators on Step0.
		Do(Enumerable.Repeat(T + "VolumeDown", 6).Concat(Enumerable.Repeat(T + "CameraLeft", 3)).ToArray());
		Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("CameraDistance"));
		Assert.True(Shown("MusicVolume Step0"));
		Assert.True(Shown("CameraDistance Step0"));
	}

	[Fact]
	public void PlayerStatsShowWalletOwnedGunsAndSelectedGunAmmo()
	{
		// Saved makes this a later run, so ammo is topped up and the selected gun reads 20/20
		// before any click.
		Saved();
		PlayerPrefs.SetInt("PlayerCoins", 250);
		PlayerPrefs.SetInt("Laser", 1);
		PlayerPrefs.SetInt("LaserAmmo", 15);
		PlayerPrefs.SetInt("LaserRange", 5);
		Run("TitleMenu", "1", T + "ToPlayerStats");
		Assert.Equal("Player Stats Panel", Panel());
		Assert.Equal("250", Text("Text_Wallet"));
		Assert.True(Get<UIButton>("Button_Laser").controlIsEnabled);
		Assert.False(Get<UIButton>("Button_Shotgun").controlIsEnabled);
		Assert.Equal("20/20", Text("Text_CurrentAmmo"));
		// The button is moved so the cursor's new x, 5, proves the cursor followed it. The Shotgun
		// click that follows is on a disabled button and leaves the Laser selected.
		Obj("Button_Laser").transform.position = new Vector3(5, 0, 0);
		Do("click:Button_Laser", "click:Button_Shotgun");
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentGun"));
		Assert.Equal(1, PlayerControl.CurrentGun);
		Assert.Equal(5f, Obj("GunCursor").transform.position.x);
		Assert.Equal("15/20", Text("Text_CurrentAmmo"));
		Assert.Equal(0.1f, Get<UISlider>("AmmoCountSlider").Value, 4);
		Assert.Equal(0.5f, Get<UISlider>("RangeSlider").Value, 4);
	}

	// Pressed during the fade-in, the fade-out still ends black; the scene loads after a second, and
	// the splash (after the shop's way out) then loads the queued one.
	[Theory]
	[InlineData(1, "click:Button_Play", "LevelSplash", "Level1-1")]
	[InlineData(0, "click:Button_Play", "LevelSplash", "LevelSelect_W2")]
	[InlineData(0, T + "ToSkateShop", "SKATE SHOP", "TitleMenu")]
	public void PlayAndShopFadeOutThenLoadTheirScene(int firstPlay, string step, string scene, string queued)
	{
		// Saved skips first-run setup so FirstPlay can be set here. With 1, Play queues Level1-1;
		// with 0 it queues the map for WorldMap 2; the shop queues TitleMenu as its way out.
		Saved();
		PlayerPrefs.SetInt("FirstPlay", firstPlay);
		Run("Globals.WorldMap=2", "TitleMenu", "1", step, "55");
		// After 55 steps the fade is already opaque but the scene has not changed; ten more steps
		// load it.
		Assert.Equal("TitleMenu", Application.loadedLevelName);
		Assert.True(Shown("FadeObj"));
		Assert.Equal(1f, Get<Renderer>("FadeObj").material.color.a, 2);
		Do("10");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(queued, Globals.GetString("QueuedScene", ""));
		Assert.Equal(0, PlayerPrefs.GetInt("FirstPlay"));
		// The shop is left through its exit button and the splash cases take one plain step; 95
		// further steps then load the queued scene.
		Do(scene == "SKATE SHOP" ? "click:Button_ExitShop" : "1", "95");
		Assert.Equal(queued, Application.loadedLevelName);
	}

	[Fact]
	public void EscapeOpensQuitPromptButton1CancelsJumpQuits()
	{
		Run("TitleMenu", "1", "key:Escape");
		Assert.True(Shown("QuitScreen"));
		// The prompt cuts the listener to 0.2, a fifth of the music volume of 1, and Button1
		// restores it.
		Assert.Equal(0.2f, AudioListener.volume, 4);
		Do("press:Button1", "release:Button1");
		Assert.False(Shown("QuitScreen"));
		Assert.Equal(1f, AudioListener.volume);
		// Jump while the prompt is open is what requests the quit.
		Do("key:Escape", "press:Jump");
		Assert.True(Host.QuitRequested);
	}

	[Theory]
	[InlineData("FAILED", true)]
	[InlineData("SUCCESS", false)]
	public void UnlockFullGameUnlocksOnlyWhenPaidAndRestoreUnlocks(string answer, bool locked)
	{
		UnibillController.Answer = answer;
		Run("TitleMenu", "1", T + "UnlockFullGame", "10");
		Assert.True(Called("UnibillController.InitiatePurchase(5, TitleScreenController, UnibillResult)"));
		Assert.False(Shown("LoadingIcon"));
		Assert.False(Shown("NoInternetConnectionScreen"));
		// FAILED leaves the unlock button shown and focus on no button; SUCCESS hides it and moves
		// controller focus to Button_Play.
		Assert.Equal(locked, Shown("UnlockFullGameButton"));
		Assert.Equal(locked ? null : Get<UIButton>("Button_Play"), Get<UIControllerFocus>("TitleScreenController").ActiveButton);
		// RestorePurchase hides the button in both cases, whatever the purchase answer was.
		Do(T + "RestorePurchase");
		Assert.False(Shown("UnlockFullGameButton"));
	}

	// Offline, no purchase starts; the menu stops taking input except on Fire TV, where releasing
	// Jump dismisses the error.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void UnlockOfflineShowsNetworkError(bool fireTv)
	{
		if (fireTv)
			Host.Set("SystemInfo.deviceModel", "Amazon AFTB");
		Run("Application.internetReachability=NotReachable", "TitleMenu", "1", T + "UnlockFullGame", "2");
		Assert.True(Shown("NoInternetConnectionScreen"));
		Assert.StartsWith("CANNOT MAKE PURCHASE", Text("Text_NetworkErrorMsg"));
		// Called matches by prefix, so any recorded call starting with UnibillController fails
		// this check.
		Assert.False(Called("UnibillController"));
		Assert.False(Shown("LoadingIcon"));
		Assert.Equal(fireTv, Get<TitleScreenController>("TitleScreenController").enabled);
		Do("press:Jump", "release:Jump");
		Assert.Equal(!fireTv, Shown("NoInternetConnectionScreen"));
	}

	[Fact]
	public void MoreGamesWaitsForImageOpensLinkAndReportsUpsightFailure()
	{
		Globals.MoreGamesInternalLink = "http://moregames.example/";
		Run("TitleMenu", "1", T + "ToMoreGames");
		Assert.Equal("MoreGames Panel", Panel());
		// The loading screen stays until an image exists. The image is set only after the panel
		// opens, and one step later the screen is gone.
		Assert.True(Shown("InternalMoreGameLoadingScreen"));
		Globals.MoreGamesInternalImage = new Texture2D(4, 4);
		Do("1", T + "LinkToInternalMoreGames", "click:MoreGamesUpsightButton");
		Assert.False(Shown("InternalMoreGameLoadingScreen"));
		Assert.True(Called("Application.OpenURL http://moregames.example/"));
		Assert.True(Called("UpsightController.ShowMoreGames"));
		Assert.False(Shown("LoadingIcon"));
		Assert.StartsWith("A PROBLEM OCCURRED OPENING UP MORE GAMES", Text("Text_NetworkErrorMsg"));
	}

	[Fact]
	public void SocialRewardsPayOnceAndRateOpensReview()
	{
		Run("TitleMenu", "1");
		Assert.True(Shown("FacebookReward"));
		// Facebook is linked twice: both visits open the page, but the reward marker is hidden
		// after the first, and 200 coins is the total across Facebook, Twitter and Rate.
		// YoutubeReward, never visited, stays shown.
		Do(T + "LinkToFacebook", T + "LinkToFacebook", T + "LinkToTwitter", T + "Rate");
		Assert.Equal(200, PlayerPrefs.GetInt("PlayerCoins"));
		Assert.Equal("200", Text("Text_Wallet"));
		Assert.False(Shown("FacebookReward"));
		Assert.True(Shown("YoutubeReward"));
		Assert.Equal(2, Host.Calls.Count(c => c == "Application.OpenURL http://www.facebook.com/rallarogames"));
		Assert.Equal(1, PlayerPrefs.GetInt("hasRated"));
		Assert.True(Called("EtceteraAndroid.openReviewPageInPlayStore(False)"));
	}

	[Fact]
	public void StartSchedulesOneReminderAndPlaysTheSoundtrack()
	{
		// After 20 steps the soundtrack has not started; after 30 more it has.
		Run("TitleMenu", "20");
		Assert.False(Called("SoundTrack: sound"));
		Do("30");
		Assert.True(Called("SoundTrack: sound"));
		// IndexOf gives -1 when the cancel is missing, and FindIndex gives -1 when no matching
		// schedule exists. The range 0 to schedule - 1 fails in either case, so the cancel of id
		// 100 must exist and come before the schedule.
		int cancel = Host.Calls.IndexOf("EtceteraAndroid.cancelNotification(100)");
		int schedule = Host.Calls.FindIndex(c => c.StartsWith("EtceteraAndroid.scheduleNotification(10800, Roboto, ") && c.EndsWith(", , 100)"));
		Assert.InRange(cancel, 0, schedule - 1);
		Assert.False(Shown("FadeObj"));
	}

	[Fact]
	public void UKeyUnlocksEveryLevel()
	{
		Run("TitleMenu", "1");
		// Level3-10 starts locked; after the U key both Level2-1 and Level3-10 read 1.
		Assert.Equal(0, PlayerPrefs.GetInt("Level3-10"));
		Do("key:U");
		Assert.Equal(1, PlayerPrefs.GetInt("Level2-1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level3-10"));
	}

	[Theory]
	[InlineData("Level2-5", "LEVEL 2-5")]
	[InlineData("LevelSelect_W2", "SPACE PORT")]
	[InlineData("TitleMenu", "MAIN MENU")]
	public void LevelSplashNamesTheQueuedScene(string queued, string label)
	{
		// The label comes from the queued scene: a level name becomes LEVEL 2-5, the second world
		// map SPACE PORT and the title MAIN MENU.
		Globals.SetString("QueuedScene", queued);
		Run("LevelSplash", "1");
		Assert.Equal(label, Text("GUItext"));
		// The splash holds for 81 steps in all; within 12 more it loads the queued scene.
		Do("80");
		Assert.Equal("LevelSplash", Application.loadedLevelName);
		Do("12");
		Assert.Equal(queued, Application.loadedLevelName);
	}
}
