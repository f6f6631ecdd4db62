using UnityEngine;
using Xunit;

public class HubTests : GameTest
{
	static string Panel() { return Get<UIPanelManager>("PanelManager").CurrentPanel.name; }

	// J16: back from Level1-3 the player stands at door 3, the screen fades in, the visit is logged.
	[Fact]
	public void HubStartSpawnsAtTheDoorAndFadesIn()
	{
		Globals.SetString("PrevSceneName", "Level1-3");
		Run("LevelSelect_W1", "1");
		Assert.Equal(new Vector3(30, 0, 0), Obj("Player").transform.position);
		Assert.Equal(1, Globals.WorldMap);
		Assert.Equal("Main Panel", Panel());
		Assert.True(Shown("FadeObj"));
		Assert.True(Called("UnityAnalytics.CustomEvent(Level, {LevelNumber=LevelSelect_W1})"));
		Do("31");
		Assert.False(Shown("FadeObj"));
	}

	// Door N from a "X-N" scene when coming from a level; an edge otherwise, B after leaving backwards.
	[Theory]
	[InlineData("Level2-10", true, false, 100)]
	[InlineData("Level2-10", false, false, -5)]
	[InlineData("TitleMenu", true, true, 200)]
	public void HubSpawnPoint(string prev, bool fromLevel, bool backwards, float x)
	{
		Globals.SetString("PrevSceneName", prev);
		LevelSelectController.FromLevel = fromLevel;
		LevelSelectController.PreOrNext = backwards;
		Run("LevelSelect_W1", "1");
		Assert.Equal(x, Obj("Player").transform.position.x);
		Assert.False(LevelSelectController.FromLevel);
		Assert.False(LevelSelectController.PreOrNext);
	}

	// J17: pause (Pause input, or the Menu key and console panel on Fire TV), options, guns, resume
	// (the listener back at the music volume, cut to a fifth while paused; regaining focus keeps
	// the pause), then a tutorial popup closed with the Pause input.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HubPauseMenu(bool fireTv)
	{
		PlayerPrefs.SetInt("Laser", 1);
		PlayerPrefs.SetInt("CurrentGun", 1);
		string set = fireTv ? "C" : "E";
		string toggle = fireTv ? "key:Menu" : "press:Pause";
		Run("SystemInfo.deviceModel=" + (fireTv ? "Amazon AFTB" : "Generic Android Phone"), "LevelSelect_W1", "Button_Laser" + set + ".position=(5,1,0)", "1", toggle, "release:Pause");
		Assert.Equal(fireTv ? "Pause Panel Console" : "Pause Panel", Panel());
		Do("LevelSelectController.OnApplicationFocus(false)", "LevelSelectController.OnApplicationFocus(true)");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new Vector3(5, 1, 0), Obj("GunCursor" + set).transform.position);
		Assert.True(Get<UIButton>("Button_Laser" + set).controlIsEnabled);
		Assert.False(Get<UIButton>("Button_Shotgun" + set).controlIsEnabled);
		if (fireTv)
			Assert.Same(Get<UIButton>("Button_LaserC"), Get<UIPanelBase>("PanelManager/Pause Panel Console").XBoxButtonStartButton);
		Assert.Equal(1, Get<UIStateToggleBtn>("SoundToggleScript").StateNum);
		Do("click:SoundToggleScript", "click:Button_BounceGun" + set);
		Assert.Equal(1f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentGun"));
		Do(toggle, "release:Pause");
		Assert.Equal("Main Panel", Panel());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, AudioListener.volume);
		Do(toggle, "release:Pause");
		Assert.Equal(0.2f, AudioListener.volume, 4);
		Do(toggle, "release:Pause");
		Get<LevelSelectController>("LevelSelectController").TutorialPopUp("Jump", "Tap", "Hold", null);
		Assert.Equal("Tutorial Panel", Panel());
		Assert.Equal("Jump", Text("Text_Title"));
		Do("press:Pause", "release:Pause");
		Assert.Equal("Main Panel", Panel());
		Assert.Equal(1f, Time.timeScale);
	}

	// J18: the world edges lead to the neighbour worlds (arriving at the near edge), then the shop,
	// the title, focus loss and the quit prompt.
	[Fact]
	public void HubExits()
	{
		Run("LevelSelect_W1", "1", "NextCol.OnTriggerEnter(Player)", "45");
		Assert.Equal("LevelSelect_W2", Application.loadedLevelName);
		Assert.Equal(-5f, Obj("Player").transform.position.x);
		Do("PrevCol.OnTriggerEnter(Player)", "45");
		Assert.Equal("LevelSelect_W1", Application.loadedLevelName);
		Assert.Equal(200f, Obj("Player").transform.position.x);
		Do("LevelSelectController.Shop", "1");
		Assert.Equal("SKATE SHOP", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalAttempts"));
		Run("LevelSelect_W1", "1", "LevelSelectController.ExitLevel", "45");
		Assert.Equal("TitleMenu", Application.loadedLevelName);
		Run("LevelSelect_W1", "1", "LevelSelectController.OnApplicationFocus(false)");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Do("LevelSelectController.OnApplicationFocus(true)", "press:Jump", "release:Jump", "key:Escape");
		Assert.False(Host.QuitRequested);
		Assert.True(Shown("QuitScreen"));
		Assert.Equal(0f, Time.timeScale);
		Do("LevelSelectController.CancelExit");
		Assert.False(Shown("QuitScreen"));
		Assert.Equal(1f, Time.timeScale);
		Do("key:Escape", "press:Jump");
		Assert.True(Host.QuitRequested);
	}

	// A fade-out started during the fade-in stops it and ends opaque.
	[Fact]
	public void FadeOutDuringFadeInEndsOpaque()
	{
		Run("LevelSelect_W1", "10", "LevelSelectController.ExitLevel", "36");
		Assert.Equal("LevelSelect_W1", Application.loadedLevelName);
		Assert.True(Shown("FadeObj"));
		Assert.Equal(1f, Get<Renderer>("FadeObj").material.color.a);
	}
}
