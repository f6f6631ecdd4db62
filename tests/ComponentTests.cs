/*
 * Checks level components one at a time. Each test loads a scene through Run, then drives it with
 * Do steps: value assignments, component method calls and bare numbers. It then checks object
 * state, text or the Host.Calls record. Ignored and Count are the two helpers this class adds to
 * GameTest's lookups. Every check finds objects by name, so renaming a scene object breaks these
 * tests.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>
	/// True when physics is told to skip contacts between the player's and the cloud platform's
	/// colliders; that flag is how the one-way platform is observed.
	/// </summary>
	static bool Ignored() { return Physics.GetIgnoreCollision(Get<Collider>("Player"), Get<Collider>("CloudPlatform")); }
	/// <summary>
	/// Counts exact matches only, unlike GameTest.Called, which matches a prefix, so a test can
	/// tell one call from two.
	/// </summary>
	static int Count(string call) { return Host.Calls.Count(c => c == call); }

	[Fact]
	public void CloudPlatformHoldsFromAboveAndLetsThroughFromBelow()
	{
		Run("Level1-1", "1");
		Assert.False(Ignored());
		// Below the platform, at y -2, the pair is ignored so the player can pass up through it.
		Do("Player.position=(0,-2,0)", "1");
		Assert.True(Ignored());
		// Back above it, at y 1.5, contacts are restored and the platform holds.
		Do("Player.position=(0,1.5,0)", "1");
		Assert.False(Ignored());
	}

	[Fact]
	public void CoinCounterShowsTheTotalAndSquashesOnChange()
	{
		Run("Level1-1", "1");
		// The total is set after the scene has started, so the counter has to notice the change
		// itself; the single squash call shows one reaction to one change.
		PlayerControl.TotalCoins = 7;
		Do("3");
		Assert.Equal("7", Text("Display"));
		Assert.Equal(1, Count("CoinCounter: animation SquashHit_Unit1"));
	}

	[Fact]
	public void CollideNoisePlaysForProjectilesAtMostEveryHalfSecond()
	{
		Run("Level1-1", "1");
		new GameObject("Shot").tag = "PlayerProjectile";
		// The player hit adds no sound. The first shot plays, and the second shot, 20 steps later,
		// is still inside the gap and stays silent.
		Do("CollideNoise.OnCollisionEnter(Player)", "CollideNoise.OnCollisionEnter(Shot)", "20", "CollideNoise.OnCollisionEnter(Shot)");
		Assert.Equal(1, Count("CollideNoise: sound"));
		// Twelve more steps put the gap behind, so another shot plays and the count reaches 2.
		Do("12", "CollideNoise.OnCollisionEnter(Shot)");
		Assert.Equal(2, Count("CollideNoise: sound"));
	}

	[Fact]
	public void ConveyerPushesAlongItsDirection()
	{
		// With Direction -1, two stay contacts leave the player's x velocity at -0.4, checked to
		// three decimals.
		Run("Level1-1", "Conveyer.Direction=-1", "1", "Conveyer.OnCollisionStay(Player)", "Conveyer.OnCollisionStay(Player)");
		Assert.Equal(-0.4f, Get<Rigidbody>("Player").velocity.x, 3);
	}

	[Fact]
	public void CullingTriggersShowTheirChildrenOnEnter()
	{
		Run("Level1-1", "1");
		Assert.False(Shown("CullingTrigger/CullingTrigger Crate1") || Shown("CullingTriggerNoExit/CullingTriggerNoExit Crate2"));
		Do("CullingTrigger.OnTriggerEnter", "CullingTriggerNoExit.OnTriggerEnter");
		Assert.True(Shown("CullingTrigger/CullingTrigger Crate1") && Shown("CullingTriggerNoExit/CullingTriggerNoExit Crate2"));
		// After exit, the plain trigger hides a crate again while the NoExit trigger keeps its
		// children shown; the trigger object itself stays active.
		Do("CullingTrigger.OnTriggerExit", "CullingTriggerNoExit.OnTriggerExit");
		Assert.False(Shown("CullingTrigger/CullingTrigger Crate2"));
		Assert.True(Shown("CullingTriggerNoExit/CullingTriggerNoExit Crate1") && Shown("CullingTrigger"));
	}

	[Fact]
	public void DetectPlayerDamagesShakesAndSounds()
	{
		PlayerPrefs.SetInt("MaxPlayerHealth", 4);
		// The cloud platform is not the player, so this entry must not cost health and the meter
		// stays full.
		Run("Level1-1", "1", "DetectPlayer.OnTriggerEnter(CloudPlatform)");
		Assert.Equal(1f, LevelController.HealthMeter.Value);
		Do("DetectPlayer.OnTriggerEnter(Player)", "DetectPlayer.CameraShake", "1", "DetectPlayer.PlaySound");
		// With MaxPlayerHealth 4 one hit takes a quarter: 1 - 0.25 = 0.75.
		Assert.Equal(0.75f, LevelController.HealthMeter.Value);
		Assert.Equal(-1, PlayerControl.HitDirection);
		// The shake moves Noise off the first position Scenes.Placed holds for it; after 30 more
		// steps it must be back there exactly.
		Assert.NotEqual(Scenes.Placed[Obj("Noise")][0], Obj("Noise").transform.position);
		Assert.True(Called("DetectPlayer: sound"));
		Do("30");
		Assert.Equal(Scenes.Placed[Obj("Noise")][0], Obj("Noise").transform.position);
	}

	[Fact]
	public void MagnetColliderActivatesItsBase()
	{
		Run("Level1-1", "1", "MagnetCollider.ActivateMagnet");
		// magnetActive is private, so reflection reads it from the MagnetBase instance; renaming
		// that field breaks this line.
		Assert.True((bool)typeof(MagnetBase).GetField("magnetActive", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Get<MagnetBase>("MagnetBase")));
	}

	[Fact]
	public void TutorialScreenEasesTowardItsPage()
	{
		Run("Level1-1", "1", "TutorialScreen.ScreenPosition=3", "30");
		// x is read before the page changes to 9, so the last check measures progress from page 3:
		// x must grow by more than one unit and stay at or under 400.
		float x = Obj("ScreenController").transform.position.x;
		Do("TutorialScreen.ScreenPosition=9", "30");
		Assert.InRange(x, 300f, 399f);
		Assert.InRange(Obj("ScreenController").transform.position.x, x + 1, 400f);
	}

	[Fact]
	public void LoadingIndicatorTurnsByStepSize()
	{
		Run("Level1-1", "LoadingIndicator.stepSize=-45", "LoadingIndicator.animationRate=0.05", "2");
		Assert.Equal(0f, Obj("LoadingIndicator").transform.localEulerAngles.z);
		Do("11");
		// Four steps of -45 give -180; adding 360 and taking the remainder folds -180 or 180 to
		// 180, so the check holds either way the angle is reported.
		Assert.Equal(180f, (Obj("LoadingIndicator").transform.localEulerAngles.z + 360) % 360);
	}

	[Fact]
	public void ShopListKeepsOnlyItemsWithData()
	{
		// Laser is given data before the shop loads; a single UIListItem across Host.Objects shows
		// that entries without data were dropped.
		Globals.Items["Laser"] = new WeaponInfo("Laser", "", 100);
		Run("SKATE SHOP", "2");
		Assert.True(Shown("ItemList/Laser"));
		Assert.Single(Host.Objects, g => g.GetComponent<UIListItem>() != null);
	}

	[Fact]
	public void DeviceComponentsFollowTheDevice()
	{
		// With width 1280 on IPhonePlayer the iPad field, 33, is the one used, and the
		// Android-only filter is removed.
		Run("SystemInfo.deviceModel=Amazon AFTB", "Application.platform=IPhonePlayer", "Screen.width=1280", "Level1-1", "DeviceFOV.FOV_iPad=33", "DeviceFilter.type=Android", "1");
		Assert.False(Shown("ConsleMode"));
		Assert.Equal("Device Model: Amazon AFTB", Text("debugText"));
		Assert.Equal(33f, Get<DeviceFOV>("DeviceFOV").GUICamera.fieldOfView);
		Assert.DoesNotContain(Host.Objects, g => g.name == "DeviceFilter");
	}

	// Orthographic cameras get the size; Android and iPhone split at 1000 pixels; other platforms
	// keep the camera as it is.
	[Theory]
	[InlineData("IPhonePlayer", 800, false, 11f)]
	[InlineData("Android", 1280, true, 14f)]
	[InlineData("Android", 800, false, 13f)]
	[InlineData("OSXEditor", 800, false, 60f)]
	public void DeviceFOVPicksBySizeAndPlatform(string platform, int width, bool ortho, float expected)
	{
		Run("Application.platform=" + platform, "Screen.width=" + width, "Level1-1", "DeviceFOV.GUICamera.orthographic=" + ortho,
			"DeviceFOV.FOV_iPhone=11", "DeviceFOV.FOV_iPad=12", "DeviceFOV.FOV_Android=13", "DeviceFOV.FOV_AndroidWide=14", "1");
		// Each case checks orthographicSize or fieldOfView by camera mode. IPhonePlayer at 800
		// takes FOV_iPhone 11, Android at 1280 takes FOV_AndroidWide 14, and OSXEditor keeps 60.
		Camera camera = Get<DeviceFOV>("DeviceFOV").GUICamera;
		Assert.Equal(expected, ortho ? camera.orthographicSize : camera.fieldOfView);
	}

	[Theory]
	[InlineData("WindowsEditor", "IPhonePlayer", true)]
	[InlineData("MetroPlayerARM", "Mobile", true)]
	[InlineData("Android", "WebPlayer", false)]
	[InlineData("OSXWebPlayer", "AndroidOrIPhone", false)]
	public void DeviceFilterKeepsItsPlatforms(string platform, string type, bool kept)
	{
		// Kept means an object named DeviceFilter still exists after the first step.
		Run("Application.platform=" + platform, "Level1-1", "DeviceFilter.type=" + type, "1");
		Assert.Equal(kept, Host.Objects.Any(g => g.name == "DeviceFilter"));
	}

	[Fact]
	public void LocalizeTextTranslatesAndStretches()
	{
		// With Germany the label reads SPIELEN, the DE factor 1.5 becomes the x scale, and
		// LocalizeHideAsian stays shown.
		Run("Language.useLang=Germany", "Level1-1", "LocalizeText.DE=1.5", "1");
		Assert.Equal("SPIELEN", Text("TextObject"));
		Assert.Equal(1.5f, Obj("LocalizeText").transform.localScale.x);
		Assert.True(Shown("LocalizeHideAsian"));
	}

	// Nordic languages blank the label and hide LocalizeHideAsian; EN_Only blanks it elsewhere.
	[Theory]
	[InlineData("Finnish", false, "", false)]
	[InlineData("Spain", true, "", true)]
	[InlineData("English", true, "PLAY", true)]
	public void LocalizeBlanksAndHides(string lang, bool enOnly, string text, bool shown)
	{
		// Finnish blanks the label even without EN_Only, Spain with EN_Only blanks it, and English
		// with EN_Only keeps PLAY.
		Run("Language.useLang=" + lang, "Level1-1", "LocalizeText.EN_Only=" + enOnly, "1");
		Assert.Equal(text, Text("TextObject"));
		Assert.Equal(shown, Shown("LocalizeHideAsian"));
	}
}
