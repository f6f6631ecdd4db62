using System.IO;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static string Panel() { return Get<UIPanelManager>("PanelManager").CurrentPanel.name; }

	// J19: the intro panel, then the main panel after the intro clip; the level is logged,
	// remembered as PrevScene and recorded.
	[Fact]
	public void LevelStartsWithIntroThenMainPanel()
	{
		Run("Level1-1", "1");
		Assert.Equal("Intro Panel", Panel());
		Assert.Equal("Level1-1", Globals.GetString("PrevScene", ""));
		Assert.True(Called("UnityAnalytics.CustomEvent(Level, {LevelNumber=Level1-1})"));
		Assert.True(Called("EveryPlayController.Record()"));
		Do("90");
		Assert.Equal("Main Panel", Panel());
	}

	// MaxPlayerHealth 3..7 shows bar 0..4 alone, which becomes the full health meter.
	[Theory]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	[InlineData(6)]
	[InlineData(7)]
	public void HealthBarFollowsMaxHealth(int max)
	{
		PlayerPrefs.SetInt("MaxPlayerHealth", max);
		Run("Level1-1", "1");
		for (int i = 0; i < 5; i++)
			Assert.Equal(i == max - 3, Shown("HealthBars" + i));
		Assert.Same(Get<UISlider>("HealthBarsSliders" + (max - 3)), LevelController.HealthMeter);
		Assert.Equal(1f, LevelController.HealthMeter.Value);
	}

	// Damage lowers the meter; at zero the game-over panel comes in; a new level revives the player.
	[Fact]
	public void DamageToZeroEndsInGameOver()
	{
		PlayerPrefs.SetInt("MaxPlayerHealth", 4);
		Run("Level1-1", "100", "Player.TakeDamage(-1.0)");
		Assert.Equal(0.75f, LevelController.HealthMeter.Value);
		Assert.False(PlayerControl.PlayerDead);
		Do("Player.TakeDamage(-3.0)", "1");
		Assert.True(PlayerControl.PlayerDead);
		Assert.Equal("Game Over Panel", Panel());
		Assert.False(Shown("Enemies"));
		Assert.True(Called("Main Camera: sound GameOverSoundTrack"));
		Run("Level1-2", "1");
		Assert.False(PlayerControl.PlayerDead);
		Assert.Equal(1f, LevelController.HealthMeter.Value);
	}

	// The timer calls TimerUp once when it reaches zero, and never after StopTimer.
	[Fact]
	public void TimerUpOnceAndNotAfterStop()
	{
		Run("Level1-1", "Timer.TimeLimit=2", "125");
		Assert.True(PlayerControl.PlayerDead);
		Assert.Equal("Game Over Panel", Panel());
		PlayerControl.PlayerDead = false;
		Do("LevelController.Resume", "125");
		Assert.False(PlayerControl.PlayerDead);
		Run("Level1-2", "Timer.TimeLimit=2", "100", "LevelController.EndLevel", "60");
		Assert.True(Shown("OutroScreen"));
		Assert.True(Called("OutroSound: sound"));
		Assert.False(PlayerControl.PlayerDead);
		Assert.Equal("Main Panel", Panel());
	}

	// J20: pause and resume with the Pause input, or on Fire TV with the Menu key, the console panel
	// starting on the current gun, Jump to resume and Fire1 to the shop; the listener is cut to a
	// fifth of the music volume while paused.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LevelPauseMenu(bool fireTv)
	{
		PlayerPrefs.SetFloat("MusicVolume", 0.5f);
		Run("SystemInfo.deviceModel=" + (fireTv ? "Amazon AFTB" : "Generic Android Phone"), "Level1-1", "100", fireTv ? "key:Menu" : "press:Pause", "release:Pause");
		Assert.Equal(fireTv ? "Pause Panel Console" : "Pause Panel", Panel());
		Assert.False(Shown("PanelManager/Main Panel"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0.1f, AudioListener.volume, 4);
		if (fireTv)
			Assert.Same(Get<UIButton>("Button_BounceGunC"), Get<UIPanelBase>("PanelManager/Pause Panel Console").XBoxButtonStartButton);
		Do(fireTv ? "press:Jump" : "press:Pause", fireTv ? "release:Jump" : "release:Pause");
		Assert.Equal("Main Panel", Panel());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.False(Host.QuitRequested);
		if (!fireTv)
			return;
		Do("key:Menu", "press:Fire1", "31");
		Assert.Equal("SKATE SHOP", Application.loadedLevelName);
	}

	// A gun button is enabled only when the gun is owned; a tap then selects the gun.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void GunButtonTapNeedsOwnership(int owned)
	{
		PlayerPrefs.SetInt("Laser", owned);
		Run("Level1-1", "100", "click:Button_Pause", "click:Button_LaserE");
		Assert.Equal(owned == 1, Get<UIButton>("Button_LaserE").controlIsEnabled);
		if (owned == 0)
			return;
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentGun"));
		Assert.Equal(1, PlayerControl.CurrentGun);
		Assert.True(Shown("Guns1"));
	}

	// J21: replay, exit to the current world's map and shop each fade out, count an attempt and
	// load their scene, then the splash loads the level or the map (the player at the level's
	// door); quit.
	[Fact]
	public void LevelExits()
	{
		LevelSelectController.FromLevel = false;
		Globals.SetString("QueuedScene", "Level1-3");
		Run("Globals.WorldMap=2", "Level1-3", "100", "LevelController.ReplayLevel", "1");
		Assert.True(Shown("FadeObj"));
		Assert.True(Get<Renderer>("FadeObj").material.color.a < 0.1f);
		Do("60");
		Assert.Equal("LevelSplash", Application.loadedLevelName);
		Do("91");
		Assert.Equal("Level1-3", Application.loadedLevelName);
		Assert.Equal(2, Globals.WorldMap);
		Do("100", "LevelController.ExitLevel", "32");
		Assert.Equal("LevelSplash", Application.loadedLevelName);
		Assert.Equal("LevelSelect_W2", Globals.GetString("QueuedScene", ""));
		Assert.True(LevelSelectController.FromLevel);
		Assert.True(Called("EveryPlayController.Stop()"));
		Do("91");
		Assert.Equal("LevelSelect_W2", Application.loadedLevelName);
		Assert.Equal(new Vector3(30, 0, 0), Obj("Player").transform.position);
		Run("Level1-3", "100", "LevelController.Shop", "32");
		Assert.Equal("SKATE SHOP", Application.loadedLevelName);
		Assert.Equal("Level1-3", Globals.GetString("QueuedScene", ""));
		Assert.Equal(3, PlayerPrefs.GetInt("TotalAttempts"));
		Do("click:Button_ExitShop", "92");
		Assert.Equal("Level1-3", Application.loadedLevelName);
		Run("Level1-3", "100", "LevelController.Quit");
		Assert.True(Host.QuitRequested);
		Assert.Equal(3, PlayerPrefs.GetInt("TotalAttempts"));
	}

	// J22: an action shot shrinks into a corner, then the share button writes ActionShot.jpg and
	// opens the share intent over the pause panel.
	[Fact]
	public void ActionShotIsSharedAsJpg()
	{
		Run("Level1-1", "100");
		Assert.False(Shown("ShareScreenShotButton"));
		Do("LevelController.TakeScreenShot(true)", "20");
		Assert.True(Shown("ScreenShotContainer"));
		Do("70", "LevelController.ShareActionShot");
		Assert.True(Shown("ShareScreenShotButton"));
		string jpg = Path.Combine(Dir, "ActionShot.jpg");
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpg)[..2]);
		Assert.True(Called("EtceteraAndroid.shareWithNativeShareIntent(") && Host.Calls.Exists(c => c.EndsWith(jpg + ")")));
		Assert.Equal("Pause Panel", Panel());
	}

	// J23: a tutorial popup pauses until the Pause input; focus loss freezes time, and regaining it
	// keeps a paused game paused.
	[Fact]
	public void TutorialPopupAndFocus()
	{
		Run("Level1-1", "100");
		Get<LevelController>("LevelController").TutorialPopUp("Jump", "Tap", "Hold", null);
		Assert.Equal("Tutorial Panel", Panel());
		Assert.Equal("Tap", Text("Text_Description1"));
		Assert.Equal(0f, Time.timeScale);
		Do("press:Pause", "release:Pause");
		Assert.Equal("Main Panel", Panel());
		Do("LevelController.OnApplicationFocus(false)");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Do("LevelController.OnApplicationFocus(true)");
		Assert.Equal(1f, Time.timeScale);
		Do("click:Button_Pause", "LevelController.OnApplicationFocus(false)", "LevelController.OnApplicationFocus(true)");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(AudioListener.pause);
	}
}
