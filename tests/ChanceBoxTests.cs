/*
 * Tests the ChanceBox scene, where a click on ChanceBoxController rolls one of six slices, with
 * Host.Seed fixing which one. Tests check the bonus shown, PlayerPrefs,
 * PlayerControl.RetryBonusModifier and the calls the host recorded. Other cases cover when the
 * review prompt appears and how each answer closes it, stopping and replaying the recording, and
 * how each exit queues a scene in Globals before loading it.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class ChanceBoxTests : GameTest
{
	// Host.Seed(n) picks the roll: seeds 1, 5, 2, 6, 3, 4 land in slices 0 to 5.
	static void Roll(int seed)
	{
		// Seeded before the scene starts so the roll is repeatable; one step, then the click, then
		// 70 steps for the roll to finish.
		Host.Seed(seed);
		Run("ChanceBox", "1", "click:ChanceBoxController", "70");
	}

	[Fact]
	public void RollOpensTheBoxAndRefillsTheEquippedGun()
	{
		PlayerPrefs.SetInt("CurrentGun", (int)Wep.Laser);
		PlayerPrefs.SetInt("LaserMaxAmmo", 30);
		PlayerPrefs.SetInt("GunMaxAmmo", 50);
		Run("ChanceBox", "1");
		Assert.False(Shown("MapButton") || Shown("RetryButton"));
		Do("click:ChanceBoxController", "70");
		Assert.False(Get<UIButton>("ChanceBoxController").controlIsEnabled);
		Assert.False(Shown("VisualObject"));
		Assert.True(Shown("ListOfBonuses0") && Shown("MapButton") && Shown("RetryButton"));
		// Only the equipped gun is refilled, to its own maximum: LaserAmmo becomes 30, and GunAmmo
		// stays 0 despite its maximum of 50.
		Assert.Equal(30, PlayerPrefs.GetInt("LaserAmmo"));
		Assert.Equal(0, PlayerPrefs.GetInt("GunAmmo"));
		Assert.Equal("YAY FREE AMMO FILL UP!!", Text("DesciptionText"));
		Assert.True(Called("ChanceBoxController: sound ChanceSounds1"));
	}

	[Theory]
	[InlineData(5, null, 1, 1)]
	[InlineData(2, null, 2, 0)]
	[InlineData(6, null, 3, 2)]
	[InlineData(3, null, 4, 3)]
	[InlineData(4, null, 5, 4)]
	[InlineData(3, "hasPermanentMagnet", 2, 0)]
	[InlineData(4, "hasPermanentDoubleCoins", 2, 0)]
	public void EachSliceGivesItsBonusAndOwnedUpgradesGiveCoins(int seed, string owned, int bonus, int modifier)
	{
		// Seeds 3 and 4 would give slices 4 and 5; owning that permanent upgrade turns them into
		// slice 2, the 25 coins.
		if (owned != null)
			PlayerPrefs.SetInt(owned, 1);
		// Preset to 9 so each case shows the slice's own value: slices 1, 3, 4 and 5 set 1, 2, 3
		// and 4, and slice 2 sets 0.
		PlayerControl.RetryBonusModifier = 9;
		Roll(seed);
		Assert.True(Shown("ListOfBonuses" + bonus));
		Assert.Equal(modifier, PlayerControl.RetryBonusModifier);
		// Only slice 2 pays coins, 25 of them.
		Assert.Equal(bonus == 2 ? 25 : 0, PlayerPrefs.GetInt("PlayerCoins"));
	}

	[Fact]
	public void ReviewPromptAnswers()
	{
		// Three days back, past the two-day wait, so the roll shows the prompt.
		PlayerPrefs.SetString("LastReviewPrompt", DateTime.Now.AddDays(-3).ToString(CultureInfo.InvariantCulture));
		Roll(1);
		Assert.True(Shown("ReviewPrompt"));
		Do("ChanceBoxController.Rate");
		Assert.Equal(1, PlayerPrefs.GetInt("hasRated"));
		Assert.True(Called("EtceteraAndroid.openReviewPageInPlayStore(False)"));
		Assert.False(Shown("ReviewPrompt"));
		// Each answer hides the prompt, so it is shown again by hand before the next answer is
		// tried.
		Obj("ReviewPrompt").SetActive(true);
		Do("ChanceBoxController.SendFeedback");
		Assert.True(Called("EtceteraAndroid.showEmailComposer(support@studio.example"));
		Assert.False(Shown("ReviewPrompt"));
		Obj("ReviewPrompt").SetActive(true);
		Do("ChanceBoxController.NotNow");
		Assert.False(Shown("ReviewPrompt"));
	}

	// The prompt waits more than two days after the last one (the first roll only starts the
	// clock) and never comes back once the player has rated.
	[Theory]
	[InlineData(null, 0)]
	[InlineData(1, 0)]
	[InlineData(3, 1)]
	public void ReviewPromptWaitsTwoDays(int? daysAgo, int rated)
	{
		// Null leaves the key unset; 1 day is too recent; 3 days is long enough, but the player
		// has rated.
		string last = daysAgo == null ? null : DateTime.Now.AddDays(-daysAgo.Value).ToString(CultureInfo.InvariantCulture);
		if (last != null)
			PlayerPrefs.SetString("LastReviewPrompt", last);
		PlayerPrefs.SetInt("hasRated", rated);
		Roll(1);
		Assert.False(Shown("ReviewPrompt"));
		// With no prompt shown, an existing time is left unchanged.
		if (last == null)
			Assert.True(PlayerPrefs.HasKey("LastReviewPrompt"));
		else
			Assert.Equal(last, PlayerPrefs.GetString("LastReviewPrompt"));
	}

	[Fact]
	public void StartStopsTheRecordingAndReplayGoesThroughTheShop()
	{
		PlayerPrefs.SetInt("PlayerHealth", 1);
		Globals.SetString("PrevScene", "Level1-2");
		Run("LevelLoadDoor.currentLevel=Level1-2", "ChanceBox", "Services.Record", "1");
		Assert.True(Called("AdMobController.PrepareNewAd()"));
		// Entering the scene resets health from 1 to 3 and asks for a new ad.
		Assert.Equal(3, PlayerPrefs.GetInt("PlayerHealth"));
		Assert.True(Called("EveryPlayController.SetMetadata({LevelName=LEVEL 1-2, Score=0})"));
		Assert.True(Called("EveryPlayController.Stop()"));
		Assert.True(Shown("EveryplayShareButton"));
		// Jump after the replay leads to the shop, with the level just played queued behind it.
		Do("ChanceBoxController.PlayReplay", "press:Jump", "1");
		Assert.True(Called("EveryPlayController.Show()"));
		Assert.Equal("SKATE SHOP", Application.loadedLevelName);
		Assert.Equal("Level1-2", Globals.GetString("QueuedScene", ""));
	}

	// Button1 and ToMap queue the world's map behind the ad (the splash on Fire TV) and drop the
	// next-try bonus; with no level behind it, Jump replays the first world after the shop. The
	// queued scene then loads.
	[Theory]
	[InlineData("Globals.WorldMap=3", "press:Button1", "AdMob", "LevelSelect_W3", "SHIP WRECKAGE")]
	[InlineData("SystemInfo.deviceModel=Amazon AFTB", "ChanceBoxController.ToMap", "LevelSplash", "LevelSelect_W0", "SKATE PARK")]
	[InlineData("Globals.WorldMap=0", "press:Jump", "SKATE SHOP", "LevelSelect_W0", "")]
	public void ExitsQueueTheirScene(string setting, string step, string scene, string queued, string queuedName)
	{
		// The next-try bonus starts at 2, so the checks show which exits drop it.
		Run(setting, "PlayerControl.RetryBonusModifier=2", "ChanceBox", "1", step, "1");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(queued, Globals.GetString("QueuedScene", ""));
		Assert.Equal(queuedName, Globals.GetString("QueuedSceneName", ""));
		Assert.Equal(scene == "SKATE SHOP" ? 2 : 0, PlayerControl.RetryBonusModifier);
		// The shop is left through its exit button, and the other scenes need only a step; 92 more
		// steps let the queued scene load.
		Do(scene == "SKATE SHOP" ? "click:Button_ExitShop" : "1", "92");
		Assert.Equal(queued, Application.loadedLevelName);
	}
}
