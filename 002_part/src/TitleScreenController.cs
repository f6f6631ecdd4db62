/*
 * Runs the title menu. On load it writes default settings to PlayerPrefs or patches a save that
 * already exists. Each frame it turns controller and keyboard input into panel navigation, the
 * quit prompt and dismissing the network error. Panels switch through two UIPanelManager
 * instances, and GoBack picks where to go from the current panel's name. Option toggles, gun
 * selection and sliders read and write PlayerPrefs keys that are shared with other scenes.
 * Purchases and more-games requests run asynchronously: a coroutine or SDK call runs first, then a
 * callback hides the loading icon and reports the outcome. Play and ToSkateShop fade out and load
 * a scene one second later.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class TitleScreenController : MonoBehaviour
{
	/// <summary>
	/// Holds the main content panel. Its CurrentPanel name decides where GoBack goes, whether the
	/// back sound plays, and whether UnlockGun has any effect.
	/// </summary>
	public UIPanelManager PanelManager;

	/// <summary>
	/// Shows either "Main Panel" or "Back Panel" beside the main content.
	/// </summary>
	public UIPanelManager ExtrasPanelManager;

	/// <summary>
	/// While this object is active, Update treats Button1 as cancel and Jump as quit.
	/// </summary>
	public GameObject QuitScreen;

	/// <summary>
	/// Working copy of the "MusicVolume" pref. Each volume step reloads it from the pref first.
	/// </summary>
	[Header("Music Adjust")]
	public float CurrentMusicVolume;

	/// <summary>
	/// Working copy of the "CameraDistance" pref. The camera methods keep it within 0.9 to 1.
	/// </summary>
	[Header("Camera Adjust")]
	public float CurrentCameraDistance;

	/// <summary>
	/// Toggle state 1 stands for a pref value of 0. ToOptions loads these states from prefs, and
	/// the toggle handlers write them back.
	/// </summary>
	[Header("Toggle Buttons")]
	public UIStateToggleBtn JoystickToggleScript;

	public UIStateToggleBtn ControlsOnToggleScript;

	public UIStateToggleBtn EffectOnToggleScript;

	public UIStateToggleBtn SoundToggleScript;

	/// <summary>
	/// Clip names played on the Characters object's Animation component by the CharactersUp/Down
	/// and CharacterG methods.
	/// </summary>
	[Header("Animations For the Character")]
	public string CharactersBothDown;

	public string CharactersBothUp;

	public string CharactersGirlDown;

	public string CharactersGirlUp;

	public GameObject Characters;

	/// <summary>
	/// Local positions the tutorial container moves between. currentPos indexes into them and wraps
	/// at both ends, so the array must not be empty.
	/// </summary>
	[Header("Container for Tutorial")]
	public GameObject TutorialScrollContainer;

	public float TransitionTime = 1f;

	public iTween.EaseType TransitionEaseType;

	public Vector3[] positions;

	private int currentPos;

	/// <summary>
	/// Buttons indexed by the "CurrentGun" value 0 to 4, in the order bounce gun, laser, shotgun,
	/// double laser, bazooka.
	/// </summary>
	[Header("Gun Select in Menu")]
	public UIButton Button_BounceGun;

	public UIButton Button_Laser;

	public UIButton Button_Shotgun;

	public UIButton Button_DoubleLaser;

	public UIButton Button_Bazooka;

	/// <summary>
	/// Moved onto the selected gun's button to mark the current choice.
	/// </summary>
	public Transform GunCursor;

	/// <summary>
	/// Faded from opaque to clear in Start and back to opaque in FadeOut, before each scene change.
	/// </summary>
	public GameObject FadeObj;

	public GameObject SoundTrack;

	/// <summary>
	/// Ownership flags read once in Start from the "Laser", "Shotgun", "DoubleLaser" and "Bazooka"
	/// prefs. A value of 1 enables the matching button in SetGunButtons. Changes to those prefs
	/// later in the scene are not picked up.
	/// </summary>
	private int HasWeapon1;

	private int HasWeapon2;

	private int HasWeapon3;

	private int HasWeapon4;

	/// <summary>
	/// Both sliders take normalised values: max ammo divided by 200, and range divided by 10.
	/// </summary>
	public UISlider AmmoCountSlider;

	public UISlider RangeSlider;

	public SpriteText Text_MaxAmmo;

	public SpriteText Text_CurrentAmmo;

	public SpriteText Text_Wallet;

	[Header("More Games Upsight Buttons")]
	public UIButton ExtrasUpsightButton;

	public UIButton MoreGamesUpsightButton;

	[Header("Unlock Full Game")]
	public GameObject UnlockFullGameButton;

	public UIButton Button_Play;

	[Header("Controller Sounds")]
	public AudioSource Sound_BackButton;

	[Header("Loading Icon")]
	public GameObject LoadingIcon;

	[Header("Network")]
	public GameObject NoInternetConnectionScreen;

	public SpriteText Text_NetworkErrorMsg;

	/// <summary>
	/// Host pinged by TestConnection after the reachability check passes.
	/// </summary>
	public string PingAddress = "8.8.8.8";

	/// <summary>
	/// Result of the last TestConnection run. MakeUnibillPurchase reads it only after that
	/// coroutine has finished.
	/// </summary>
	private bool connected = true;

	[Header("Debug")]
	public SpriteText[] Text_Debug;

	public GameObject FPS;

	[Header("Internal More Game")]
	public GameObject InternalMoreGameLoadingScreen;

	/// <summary>
	/// Set in Awake from the platform check. While it is true and the ready flag is false, Update
	/// polls for the more-games image.
	/// </summary>
	private bool internalMoreGameAvailable;

	/// <summary>
	/// Becomes true whenever the loading screen is hidden, which stops the polling in Update.
	/// </summary>
	private bool internalMoreGameReady;

	[Header("Extra Rewards")]
	public GameObject FacebookReward;

	public GameObject TwitterReward;

	public GameObject YoutubeReward;

	[Header("Player Data")]
	public int DataVerificationCode = 2;

	public virtual void Awake()
	{
		// A missing "Continue" key means there is no save, so every default is written. Otherwise
		// only missing keys are filled in.
		if (!PlayerPrefs.HasKey("Continue"))
		{
			NewGameSetUp();
		}
		else
		{
			VerifyData();
		}
		// On Fire TV these two settings are forced on every launch, overriding whatever the
		// options screen saved.
		if (DevicePrefs.OnFireTv)
		{
			PlayerPrefs.SetInt("ControlsVisible", 0);
			PlayerPrefs.SetFloat("FogOn", 1f);
		}
		if (!DevicePrefs.ShowOnScreenDebugText)
		{
			int i = 0;
			for (SpriteText[] array = Text_Debug; i < array.Length; i++)
			{
				SpriteText spriteText = array[i];
				spriteText.gameObject.SetActive(false);
			}
			FPS.SetActive(false);
		}
		// Because && binds tighter than ||, the device-model exclusion applies only to the
		// Android, iPhone and WP8 group. Both editors always qualify.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) && SystemInfo.deviceModel != "Amazon AFTB")
		{
			internalMoreGameAvailable = true;
			internalMoreGameReady = false;
		}
		// If the image is already in Globals, the loading screen is hidden now. Otherwise it stays
		// up until Update sees the image arrive. Platforms without the feature hide it straight
		// away.
		if (internalMoreGameAvailable)
		{
			if (Globals.MoreGamesInternalImage != null)
			{
				DeactivateInternalMoreGameLoad();
			}
			else
			{
				ActivateInternalMoreGameLoad();
			}
		}
		else
		{
			DeactivateInternalMoreGameLoad();
		}
		// Shows each reward marker while its bonus is still unclaimed, that is, while its pref is
		// 1.
		FacebookReward.SetActive(PlayerPrefs.GetInt("facebook") == 1);
		TwitterReward.SetActive(PlayerPrefs.GetInt("twitter") == 1);
		YoutubeReward.SetActive(PlayerPrefs.GetInt("youtube") == 1);
	}

	/// <summary>
	/// Runs as a coroutine. CancelExit hides the quit prompt and sets listener volume from the
	/// saved music volume, then ToMain shows the menu panels.
	/// </summary>
	public virtual IEnumerator Start()
	{
		CancelExit();
		ToMain();
		// These cached flags drive SetGunButtons for the rest of the scene.
		HasWeapon1 = PlayerPrefs.GetInt("Laser");
		HasWeapon2 = PlayerPrefs.GetInt("Shotgun");
		HasWeapon3 = PlayerPrefs.GetInt("DoubleLaser");
		HasWeapon4 = PlayerPrefs.GetInt("Bazooka");
		FadeObj.SetActive(true);
		if (DevicePrefs.OnFireTv && PlayerPrefs.GetInt("UnlockFullGame") > 0)
		{
			UnlockFullGameButton.SetActive(false);
		}
		// Fades to alpha 0 over 0.7 s. The tween is named "FadeTween" so FadeOut can stop it by
		// name, and TurnOffFadeObj deactivates the object when the fade completes.
		iTween.FadeTo(FadeObj, iTween.Hash("name", "FadeTween", "alpha", 0, "time", 0.7f, "oncomplete", "TurnOffFadeObj", "oncompletetarget", gameObject));
		// The soundtrack starts 0.5 s in, while the fade is still running.
		yield return new WaitForSeconds(0.5f);
		SoundTrack.audio.Play();
		// Cancels any pending notification with request code 100, then schedules one for 10800 s
		// later. Random.Range with int bounds returns 0 to 4, so each of the five texts can be
		// chosen.
		int requestCode = 100;
		string title = "Roboto";
		string[] texts = new string[5];
		texts[0] = "Roboto is Bored!";
		texts[1] = "Roboto misses you!";
		texts[2] = "HAHA I knew this would get your attention!!!";
		texts[3] = "Come PLAY wit Meh!!";
		texts[4] = "I'm broke, I NEEDS mor gears!!";
		int choice = UnityEngine.Random.Range(0, 5);
		EtceteraAndroid.cancelNotification(requestCode);
		EtceteraAndroid.scheduleNotification(10800L, title, texts[choice], texts[choice], string.Empty, requestCode);
	}

	public virtual void Update()
	{
		// Escape or the BackXbox button opens the quit prompt, except on Fire TV.
		if (!DevicePrefs.OnFireTv && (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("BackXbox")))
		{
			ExitGame();
		}
		// Once a press: holding the button does not step back again on later frames.
		if (Input.GetButtonDown("Button1") || Input.GetButtonDown("Button2"))
		{
			// The back sound plays only when leaving a panel other than a main panel. GoBack still
			// runs on a main panel and simply brings the main panel in again.
			if (PanelManager.CurrentPanel != null && PanelManager.CurrentPanel.name != "Main Panel" && PanelManager.CurrentPanel.name != "Main Panel Console")
			{
				Sound_BackButton.Play();
			}
			GoBack();
		}
		// The U key unlocks every level in worlds 1 to 3 through UnlockLevels.
		if (Input.GetKeyDown(KeyCode.U))
		{
			UnlockLevels();
			print("Level Unlock");
		}
		// Uses GetButton rather than GetButtonDown. CancelExit hides the prompt, so this branch
		// runs only on the first held frame.
		if (Input.GetButton("Button1") && QuitScreen.activeSelf)
		{
			Sound_BackButton.Play();
			CancelExit();
		}
		if (Input.GetButton("Jump") && QuitScreen.activeSelf)
		{
			Quit();
		}
		// Reacts to the release of Jump rather than the press.
		if (Input.GetButtonUp("Jump") && NoInternetConnectionScreen.activeSelf)
		{
			DismissNetworkError();
		}
		// Stops once DeactivateInternalMoreGameLoad sets internalMoreGameReady, so the screen is
		// hidden only once.
		if (internalMoreGameAvailable && !internalMoreGameReady && Globals.MoreGamesInternalImage != null)
		{
			DeactivateInternalMoreGameLoad();
		}
	}

	public virtual void DebugInput()
	{
		// Keys 1 to 4 pass gun indices 1 to 4 to UnlockGun.
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			UnlockGun(1);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			UnlockGun(2);
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			UnlockGun(3);
		}
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			UnlockGun(4);
		}
		if (Input.GetKeyDown(KeyCode.D))
		{
			// Deleting everything also removes "Continue", so the next Awake runs NewGameSetUp.
			PlayerPrefs.DeleteAll();
		}
	}

	/// <summary>
	/// Pairs with DeactivateInternalMoreGameLoad. internalMoreGameReady is false exactly while the
	/// loading screen is shown.
	/// </summary>
	public virtual void ActivateInternalMoreGameLoad()
	{
		internalMoreGameReady = false;
		InternalMoreGameLoadingScreen.SetActive(true);
	}

	public virtual void DeactivateInternalMoreGameLoad()
	{
		internalMoreGameReady = true;
		InternalMoreGameLoadingScreen.SetActive(false);
	}

	public virtual void UnlockFullGame()
	{
		// Starting the coroutine by name allows it to be stopped by that same name.
		Text_Debug[0].Text = Text_Debug[0].Text + "\n" + "Pressed Unlock Game Button!";
		StartCoroutine("MakeUnibillPurchase");
	}

	public virtual IEnumerator MakeUnibillPurchase()
	{
		LoadingIcon.SetActive(true);
		// Yielding on StartCoroutine waits until TestConnection finishes, so connected holds its
		// final value here.
		yield return StartCoroutine("TestConnection");
		if (!connected)
		{
			// When offline and not on Fire TV, this component is disabled, which stops Update from
			// running. The loading icon is hidden either way.
			if (!DevicePrefs.OnFireTv)
			{
				enabled = false;
			}
			LoadingIcon.SetActive(false);
		}
		else
		{
			// The result arrives later through UnibillResult, sent to this GameObject.
			UnibillController.Me.InitiatePurchase(5, gameObject, "UnibillResult");
		}
	}

	/// <summary>
	/// The first entry is a status string and the second is converted with Convert.ToInt32. Only
	/// "SUCCESS" moves control to the Play button and hides the unlock button. Any other status
	/// only hides the loading icon.
	/// </summary>
	public virtual void UnibillResult(System.Collections.ArrayList @params)
	{
		LoadingIcon.SetActive(false);
		string text = (string)@params[0];
		int num = Convert.ToInt32(@params[1]);
		print(text + " " + num);
		if (text == "SUCCESS")
		{
			gameObject.SendMessage("SetNewActiveButtonAndUseOverControl", Button_Play);
			UnlockFullGameButton.SetActive(false);
		}
	}

	/// <summary>
	/// Only hides the unlock button. Nothing is written to PlayerPrefs.
	/// </summary>
	public virtual void RestorePurchase()
	{
		UnlockFullGameButton.SetActive(false);
	}

	public virtual IEnumerator TestConnection()
	{
		// Resetting to true first keeps an earlier failure from carrying over into this check.
		connected = true;
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			connected = false;
			BringInNetworkError("CANNOT MAKE PURCHASE AT THIS TIME.\nCHECK YOUR INTERNET CONNECTION AND TRY AGAIN LATER.");
			yield break;
		}
		// Waits up to 2 s of Time.time and checks once per frame. A ping that finishes inside that
		// window counts as connected. Time.time is scaled, so while OnApplicationFocus holds
		// timeScale at 0 the window does not run out.
		Ping ping = new Ping(PingAddress);
		float pingStartTime = Time.time;
		while (Time.time - pingStartTime < 2f)
		{
			if (ping.isDone)
			{
				yield break;
			}
			yield return null;
		}
		connected = false;
		BringInNetworkError("CANNOT MAKE PURCHASE AT THIS TIME.\nCHECK YOUR INTERNET CONNECTION AND TRY AGAIN LATER.");
	}

	public virtual void BringInNetworkError(string msg)
	{
		NoInternetConnectionScreen.SetActive(true);
		Text_NetworkErrorMsg.Text = msg;
	}

	public virtual void DismissNetworkError()
	{
		NoInternetConnectionScreen.SetActive(false);
	}

	public virtual void ExitGame()
	{
		// Lowers listener volume to a fifth of the saved music volume, for example 0.6 gives 0.12.
		// CancelExit restores the full saved value.
		QuitScreen.SetActive(true);
		AudioListener.volume = 0.2f * PlayerPrefs.GetFloat("MusicVolume");
	}

	public virtual void Quit()
	{
		print("QUIT GAME");
		Application.Quit();
	}

	/// <summary>
	/// iTween calls this on completion of the fade started in Start.
	/// </summary>
	public virtual void TurnOffFadeObj()
	{
		FadeObj.SetActive(false);
	}

	public virtual IEnumerator FadeOut()
	{
		FadeObj.SetActive(true);
		// Fades the soundtrack to volume 0 at pitch 1 over 1 s. The start fade is stopped so it
		// cannot keep lowering alpha against the new fade.
		iTween.AudioTo(SoundTrack, 0f, 1f, 1f);
		iTween.StopByName(FadeObj, "FadeTween");
		yield return new WaitForSeconds(0f);
		// The 0.7 s fade to opaque ends before the 1 s Invoke in Play or ToSkateShop loads the
		// next scene.
		iTween.FadeTo(FadeObj, iTween.Hash("alpha", 1f, "time", 0.7f));
	}

	public virtual void CancelExit()
	{
		QuitScreen.SetActive(false);
		AudioListener.volume = 1f * PlayerPrefs.GetFloat("MusicVolume");
	}

	public virtual void Play()
	{
		string text = null;
		// WorldMap values 0 to 3 set the display name. Any other value leaves LevelToLoadName as
		// it was, but the scene name is still built, for example 2 gives "LevelSelect_W2".
		int worldMap = Globals.WorldMap;
		switch (worldMap)
		{
		case 0:
			LevelLoadDoor.LevelToLoadName = "SKATE PARK";
			break;
		case 1:
			LevelLoadDoor.LevelToLoadName = "MARS CITY";
			break;
		case 2:
			LevelLoadDoor.LevelToLoadName = "SPACE PORT";
			break;
		case 3:
			LevelLoadDoor.LevelToLoadName = "SHIP WRECKAGE";
			break;
		}
		text = "LevelSelect_W" + worldMap;
		// On the first play only, the flag is cleared and the player goes straight to Level1-1
		// instead of the level select.
		if (PlayerPrefs.GetInt("FirstPlay") == 1)
		{
			PlayerPrefs.SetInt("FirstPlay", 0);
			LevelLoadDoor.LevelToLoadName = "LEVEL 1-1";
			text = "Level1-1";
			PlayerPrefs.SetInt("LeaderBoardID", 764396);
		}
		LevelLoadDoor.currentLevel = text;
		// The same scene name is stored under both keys.
		Globals.SetString("QueuedScene", LevelLoadDoor.currentLevel);
		Globals.SetString("QueuedSceneName", LevelLoadDoor.currentLevel);
		// The fade and the one-second delayed load run together.
		StartCoroutine(FadeOut());
		Invoke("LoadNextLevel", 1f);
	}

	public virtual void LoadNextLevel()
	{
		Application.LoadLevel("LevelSplash");
	}

	/// <summary>
	/// Each of these four methods plays one of the clip names configured in the inspector.
	/// </summary>
	public virtual void CharactersUp()
	{
		Characters.animation.Play(CharactersBothUp);
	}

	public virtual void CharactersDown()
	{
		Characters.animation.Play(CharactersBothDown);
	}

	public virtual void CharacterGUp()
	{
		Characters.animation.Play(CharactersGirlUp);
	}

	public virtual void CharacterGDown()
	{
		Characters.animation.Play(CharactersGirlDown);
	}

	public virtual void ToSkateShop()
	{
		// Queues "TitleMenu" in Globals and in LevelLoadDoor, but the scene actually loaded after
		// the fade is "Skate Shop".
		Globals.SetString("QueuedScene", "TitleMenu");
		Globals.SetString("QueuedSceneName", "TitleMenu");
		LevelLoadDoor.LevelToLoadName = "TitleMenu";
		LevelLoadDoor.currentLevel = "TitleMenu";
		StartCoroutine(FadeOut());
		Invoke("LoadShop", 1f);
	}

	public virtual void LoadShop()
	{
		Application.LoadLevel("Skate Shop");
	}

	/// <summary>
	/// Only logs a message.
	/// </summary>
	public virtual void ToLeaderBoards()
	{
		print("ToLeaderBoards");
	}

	public virtual void ToPlayerStats()
	{
		// The characters are lowered only when coming from the non-console main panel.
		if (PanelManager.CurrentPanel != null && PanelManager.CurrentPanel.name == "Main Panel")
		{
			CharactersDown();
		}
		Text_Wallet.Text = PlayerPrefs.GetInt("PlayerCoins").ToString();
		// Uses the ownership flags cached in Start.
		SetGunButtons();
		if (DevicePrefs.OnFireTv)
		{
			// On Fire TV the stats panel gets the current gun's button as its
			// XBoxButtonStartButton. This can be null if "CurrentGun" is outside 0 to 4.
			Transform transform = PanelManager.transform.Find("Player Stats Panel");
			UIPanelBase uIPanelBase = (UIPanelBase)transform.gameObject.GetComponent(typeof(UIPanelBase));
			uIPanelBase.XBoxButtonStartButton = GetCurrentGunButton();
		}
		else
		{
			SetCurrentGun();
		}
		UpdateSliders();
		PanelManager.BringIn("Player Stats Panel");
		ExtrasPanelManager.BringIn("Back Panel");
	}

	public virtual void ToOptions()
	{
		CharactersDown();
		PanelManager.BringIn("Option Panel");
		ExtrasPanelManager.BringIn("Back Panel");
		// Each pref maps to a toggle state the same way: a value of 0 gives state 1, and any other
		// value gives state 0. For example, FogOn 1 gives state 0.
		if (PlayerPrefs.GetInt("JoystickControls") == 0)
		{
			JoystickToggleScript.SetToggleState(1);
		}
		else
		{
			JoystickToggleScript.SetToggleState(0);
		}
		if (PlayerPrefs.GetInt("ControlsVisible") == 0)
		{
			ControlsOnToggleScript.SetToggleState(1);
		}
		else
		{
			ControlsOnToggleScript.SetToggleState(0);
		}
		if (PlayerPrefs.GetFloat("FogOn") == 0f)
		{
			EffectOnToggleScript.SetToggleState(1);
		}
		else
		{
			EffectOnToggleScript.SetToggleState(0);
		}
		if (PlayerPrefs.GetFloat("MusicVolume") == 0f)
		{
			SoundToggleScript.SetToggleState(1);
		}
		else
		{
			SoundToggleScript.SetToggleState(0);
		}
	}

	public virtual void ToExtras()
	{
		if (PanelManager.CurrentPanel != null && PanelManager.CurrentPanel.name == "Main Panel")
		{
			CharactersDown();
		}
		PanelManager.BringIn("Extras Panel");
		ExtrasPanelManager.BringIn("Back Panel");
		// Nothing here turns the button back on once it has been disabled.
		if (UpsightController.Manager == null)
		{
			ExtrasUpsightButton.controlIsEnabled = false;
		}
	}

	public virtual void ToTutorial()
	{
		PanelManager.BringIn("Tutorial Panel");
		// Jumps straight to the first page without a tween.
		currentPos = 0;
		TutorialScrollContainer.transform.localPosition = positions[currentPos];
	}

	public virtual void TutorialScrollNext()
	{
		// Wraps forward. With three positions, the index runs 0, 1, 2, 0.
		if (currentPos == positions.Length - 1)
		{
			currentPos = 0;
		}
		else
		{
			currentPos++;
		}
		iTween.MoveTo(TutorialScrollContainer, iTween.Hash("position", positions[currentPos], "islocal", true, "time", TransitionTime, "easeType", TransitionEaseType));
	}

	public virtual void TutorialScrollPrevious()
	{
		// Wraps backward, so from 0 it goes to the last index.
		if (currentPos == 0)
		{
			currentPos = positions.Length - 1;
		}
		else
		{
			currentPos--;
		}
		iTween.MoveTo(TutorialScrollContainer, iTween.Hash("position", positions[currentPos], "islocal", true, "time", TransitionTime, "easeType", TransitionEaseType));
	}

	public virtual void ToCredits()
	{
		PanelManager.BringIn("Credits Panel");
	}

	public virtual void ToMain()
	{
		CharactersUp();
		// Console modes show only the console main panel and leave ExtrasPanelManager as it was.
		if (DevicePrefs.OnFireTv || DevicePrefs.OnPCConsoleMode)
		{
			PanelManager.BringIn("Main Panel Console");
			return;
		}
		PanelManager.BringIn("Main Panel");
		ExtrasPanelManager.BringIn("Main Panel");
	}

	public virtual void ToMoreGames()
	{
		PanelManager.BringIn("MoreGames Panel");
		ExtrasPanelManager.BringIn("Back Panel");
		if (UpsightController.Manager == null)
		{
			MoreGamesUpsightButton.controlIsEnabled = false;
		}
		CharactersDown();
	}

	public virtual void ShowUpsightMoreGames()
	{
		// When a manager exists, this GameObject is registered for callbacks first, so
		// UpsightEventHandler gets the result and hides the loading icon.
		if ((bool)UpsightController.Manager)
		{
			LoadingIcon.SetActive(true);
			UpsightEventListener.Manager.SetupCallbackObject(gameObject);
			UpsightController.Manager.ShowMoreGames();
		}
	}

	public virtual void ShowUpsightAppLaunch()
	{
		if ((bool)UpsightController.Manager)
		{
			LoadingIcon.SetActive(true);
			UpsightEventListener.Manager.SetupCallbackObject(gameObject);
			UpsightController.Manager.ShowAppLaunch();
		}
	}

	public virtual void UpsightEventHandler(string[] vals)
	{
		LoadingIcon.SetActive(false);
		// Only "Failed" shows the error. Any other value just hides the icon.
		if (vals[0] == "Failed")
		{
			BringInNetworkError("A PROBLEM OCCURRED OPENING UP MORE GAMES.\nPLEASE VERIFY THAT YOU HAVE A WORKING INTERNET CONNECTION AND TRY AGAIN LATER.");
		}
	}

	public virtual void CameraLeft()
	{
		// Steps by 0.05 and clamps to the range 0.9 to 1. Starting from 1, the values go 0.95,
		// then 0.9, and then stay at 0.9.
		CurrentCameraDistance = PlayerPrefs.GetFloat("CameraDistance");
		CurrentCameraDistance -= 0.05f;
		if (CurrentCameraDistance <= 0.9f)
		{
			CurrentCameraDistance = 0.9f;
		}
		if (CurrentCameraDistance >= 1f)
		{
			CurrentCameraDistance = 1f;
		}
		PlayerPrefs.SetFloat("CameraDistance", CurrentCameraDistance);
		// Sends SetIndicatorImage to components on this object and all its children.
		UpdateIndicators();
	}

	public virtual void CameraRight()
	{
		CurrentCameraDistance = PlayerPrefs.GetFloat("CameraDistance");
		CurrentCameraDistance += 0.05f;
		if (CurrentCameraDistance <= 0.9f)
		{
			CurrentCameraDistance = 0.9f;
		}
		if (CurrentCameraDistance >= 1f)
		{
			CurrentCameraDistance = 1f;
		}
		PlayerPrefs.SetFloat("CameraDistance", CurrentCameraDistance);
		UpdateIndicators();
	}

	public virtual void VolumeUp()
	{
		CurrentMusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		// Steps by 0.2 and clamps to 0 to 1, for example 0.8 becomes 1 and then stays at 1. The
		// new volume applies to AudioListener immediately.
		CurrentMusicVolume += 0.2f;
		CurrentMusicVolume = Mathf.Clamp(CurrentMusicVolume, 0f, 1f);
		PlayerPrefs.SetFloat("MusicVolume", CurrentMusicVolume);
		UpdateIndicators();
		AudioListener.volume = PlayerPrefs.GetFloat("MusicVolume");
	}

	public virtual void VolumeDown()
	{
		CurrentMusicVolume = PlayerPrefs.GetFloat("MusicVolume");
		CurrentMusicVolume -= 0.2f;
		CurrentMusicVolume = Mathf.Clamp(CurrentMusicVolume, 0f, 1f);
		PlayerPrefs.SetFloat("MusicVolume", CurrentMusicVolume);
		UpdateIndicators();
		AudioListener.volume = PlayerPrefs.GetFloat("MusicVolume");
	}

	public virtual void YouSure()
	{
		PanelManager.BringIn("You Sure Panel");
	}

	public virtual void VerifyData()
	{
		// Returns early once the stamp matches. Otherwise only missing keys are filled, using the
		// same defaults as NewGameSetUp, so existing progress is kept.
		if (PlayerPrefs.HasKey("DataVerified") && PlayerPrefs.GetInt("DataVerified") == DataVerificationCode)
		{
			return;
		}
		if (!PlayerPrefs.HasKey("GunAmmo"))
		{
			PlayerPrefs.SetInt("GunAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("LaserAmmo"))
		{
			PlayerPrefs.SetInt("LaserAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("ShotgunAmmo"))
		{
			PlayerPrefs.SetInt("ShotgunAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("DoubleLaserAmmo"))
		{
			PlayerPrefs.SetInt("DoubleLaserAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("BazookaAmmo"))
		{
			PlayerPrefs.SetInt("BazookaAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("GunMaxAmmo"))
		{
			PlayerPrefs.SetInt("GunMaxAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("LaserMaxAmmo"))
		{
			PlayerPrefs.SetInt("LaserMaxAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("ShotgunMaxAmmo"))
		{
			PlayerPrefs.SetInt("ShotgunMaxAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("DoubleLaserMaxAmmo"))
		{
			PlayerPrefs.SetInt("DoubleLaserMaxAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("BazookaMaxAmmo"))
		{
			PlayerPrefs.SetInt("BazookaMaxAmmo", 20);
		}
		if (!PlayerPrefs.HasKey("GunMaxAmmoCap"))
		{
			PlayerPrefs.SetInt("GunMaxAmmoCap", 200);
		}
		if (!PlayerPrefs.HasKey("LaserMaxAmmoCap"))
		{
			PlayerPrefs.SetInt("LaserMaxAmmoCap", 200);
		}
		if (!PlayerPrefs.HasKey("ShotgunMaxAmmoCap"))
		{
			PlayerPrefs.SetInt("ShotgunMaxAmmoCap", 200);
		}
		if (!PlayerPrefs.HasKey("DoubleLaserMaxAmmoCap"))
		{
			PlayerPrefs.SetInt("DoubleLaserMaxAmmoCap", 200);
		}
		if (!PlayerPrefs.HasKey("BazookaMaxAmmoCap"))
		{
			PlayerPrefs.SetInt("BazookaMaxAmmoCap", 200);
		}
		if (!PlayerPrefs.HasKey("PlayerHealth"))
		{
			PlayerPrefs.SetInt("PlayerHealth", 3);
		}
		if (!PlayerPrefs.HasKey("MaxPlayerHealth"))
		{
			PlayerPrefs.SetInt("MaxPlayerHealth", 3);
		}
		// The stamp makes later launches skip this repair.
		PlayerPrefs.SetInt("DataVerified", DataVerificationCode);
	}

	public virtual void ResetGameData()
	{
		// Rewrites every default, including setting the reward flags back to 1. The reward markers
		// are refreshed from those flags before returning to the main panel.
		NewGameSetUp();
		FacebookReward.SetActive(PlayerPrefs.GetInt("facebook") == 1);
		TwitterReward.SetActive(PlayerPrefs.GetInt("twitter") == 1);
		YoutubeReward.SetActive(PlayerPrefs.GetInt("youtube") == 1);
		ToMain();
	}

	public virtual void NewGameSetUp()
	{
		// Overwrites every key listed here whether or not it already exists. Setting "Continue"
		// means the next Awake runs VerifyData instead.
		PlayerPrefs.SetInt("PlayVideos", 1);
		PlayerPrefs.SetInt("Continue", 1);
		PlayerPrefs.SetInt("IntroVideo", 1);
		PlayerPrefs.SetString("BackButton", "TitleMenu");
		PlayerPrefs.SetInt("MusicStartTime", 0);
		PlayerPrefs.SetFloat("MusicVolume", 1f);
		AudioListener.volume = 1f * PlayerPrefs.GetFloat("MusicVolume");
		PlayerPrefs.SetFloat("FogOn", 1f);
		PlayerPrefs.SetFloat("CameraDistance", 1f);
		PlayerPrefs.SetFloat("ThumbstickMovement", 0.2f);
		PlayerPrefs.SetInt("JoystickControls", 0);
		PlayerPrefs.SetInt("ControlsVisible", 1);
		PlayerPrefs.SetInt("TotalTimePlayed", 0);
		PlayerPrefs.SetInt("TotalEnemiesDestroyed", 0);
		PlayerPrefs.SetInt("TotalAttempts", 1);
		// Only the basic gun starts owned, and it is also the selected gun.
		PlayerPrefs.SetInt("Gun", 1);
		PlayerPrefs.SetInt("Laser", 0);
		PlayerPrefs.SetInt("Shotgun", 0);
		PlayerPrefs.SetInt("DoubleLaser", 0);
		PlayerPrefs.SetInt("Bazooka", 0);
		PlayerPrefs.SetInt("CurrentGun", 0);
		PlayerPrefs.SetInt("GunAmmo", 20);
		PlayerPrefs.SetInt("LaserAmmo", 20);
		PlayerPrefs.SetInt("ShotgunAmmo", 20);
		PlayerPrefs.SetInt("DoubleLaserAmmo", 20);
		PlayerPrefs.SetInt("BazookaAmmo", 20);
		PlayerPrefs.SetInt("GunMaxAmmo", 20);
		PlayerPrefs.SetInt("LaserMaxAmmo", 20);
		PlayerPrefs.SetInt("ShotgunMaxAmmo", 20);
		PlayerPrefs.SetInt("DoubleLaserMaxAmmo", 20);
		PlayerPrefs.SetInt("BazookaMaxAmmo", 20);
		PlayerPrefs.SetInt("GunRange", 1);
		PlayerPrefs.SetInt("LaserRange", 1);
		PlayerPrefs.SetInt("ShotgunRange", 1);
		PlayerPrefs.SetInt("DoubleLaserRange", 1);
		PlayerPrefs.SetInt("BazookaRange", 1);
		PlayerPrefs.SetInt("GunRangeCap", 10);
		PlayerPrefs.SetInt("LaserRangeCap", 10);
		PlayerPrefs.SetInt("ShotgunRangeCap", 10);
		PlayerPrefs.SetInt("DoubleLaserRangeCap", 10);
		PlayerPrefs.SetInt("BazookaRangeCap", 10);
		PlayerPrefs.SetInt("GunMaxAmmoCap", 200);
		PlayerPrefs.SetInt("LaserMaxAmmoCap", 200);
		PlayerPrefs.SetInt("ShotgunMaxAmmoCap", 200);
		PlayerPrefs.SetInt("DoubleLaserMaxAmmoCap", 200);
		PlayerPrefs.SetInt("BazookaMaxAmmoCap", 200);
		// A value of 1 means each link's coin bonus is still available.
		PlayerPrefs.SetInt("twitter", 1);
		PlayerPrefs.SetInt("facebook", 1);
		PlayerPrefs.SetInt("youtube", 1);
		PlayerPrefs.SetInt("CurrentSuit", 0);
		PlayerPrefs.SetInt("CurrentBoard", 0);
		PlayerPrefs.SetInt("hasSuit1", 0);
		PlayerPrefs.SetInt("hasSuit2", 0);
		PlayerPrefs.SetInt("hasSuit3", 0);
		PlayerPrefs.SetInt("hasSuit4", 0);
		PlayerPrefs.SetInt("hasSuit5", 0);
		PlayerPrefs.SetInt("hasSuit6", 0);
		PlayerPrefs.SetInt("hasSuit7", 0);
		PlayerPrefs.SetInt("hasSuit8", 0);
		PlayerPrefs.SetInt("hasBoard1", 0);
		PlayerPrefs.SetInt("hasBoard2", 0);
		PlayerPrefs.SetInt("hasBoard3", 0);
		PlayerPrefs.SetInt("hasBoard4", 0);
		PlayerPrefs.SetInt("hasBoard5", 0);
		PlayerPrefs.SetInt("hasBoard6", 0);
		PlayerPrefs.SetInt("hasBoard7", 0);
		PlayerPrefs.SetInt("hasBoard8", 0);
		PlayerPrefs.SetInt("HasShield", 0);
		PlayerPrefs.SetInt("BonusModifier", 0);
		PlayerPrefs.SetInt("PlayerCoins", 0);
		PlayerPrefs.SetInt("PlayerPoints", 0);
		PlayerPrefs.SetInt("PlayerHealth", 3);
		PlayerPrefs.SetInt("MaxPlayerHealth", 3);
		// Read by Play to send a new player straight to Level1-1.
		PlayerPrefs.SetInt("FirstPlay", 1);
		PlayerPrefs.SetInt("SKATE SHOP", 1);
		// Only Level0-1 and Level1-1 start unlocked.
		PlayerPrefs.SetInt("Level0-1", 1);
		PlayerPrefs.SetInt("Level0-2", 0);
		PlayerPrefs.SetInt("Level0-3", 0);
		PlayerPrefs.SetInt("Level1-1", 1);
		PlayerPrefs.SetInt("Level1-2", 0);
		PlayerPrefs.SetInt("Level1-3", 0);
		PlayerPrefs.SetInt("Level1-4", 0);
		PlayerPrefs.SetInt("Level1-5", 0);
		PlayerPrefs.SetInt("Level1-6", 0);
		PlayerPrefs.SetInt("Level1-7", 0);
		PlayerPrefs.SetInt("Level1-8", 0);
		PlayerPrefs.SetInt("Level1-9", 0);
		PlayerPrefs.SetInt("Level1-10", 0);
		PlayerPrefs.SetInt("Level2-1", 0);
		PlayerPrefs.SetInt("Level2-2", 0);
		PlayerPrefs.SetInt("Level2-3", 0);
		PlayerPrefs.SetInt("Level2-4", 0);
		PlayerPrefs.SetInt("Level2-5", 0);
		PlayerPrefs.SetInt("Level2-6", 0);
		PlayerPrefs.SetInt("Level2-7", 0);
		PlayerPrefs.SetInt("Level2-8", 0);
		PlayerPrefs.SetInt("Level2-9", 0);
		PlayerPrefs.SetInt("Level2-10", 0);
		PlayerPrefs.SetInt("Level3-1", 0);
		PlayerPrefs.SetInt("Level3-2", 0);
		PlayerPrefs.SetInt("Level3-3", 0);
		PlayerPrefs.SetInt("Level3-4", 0);
		PlayerPrefs.SetInt("Level3-5", 0);
		PlayerPrefs.SetInt("Level3-6", 0);
		PlayerPrefs.SetInt("Level3-7", 0);
		PlayerPrefs.SetInt("Level3-8", 0);
		PlayerPrefs.SetInt("Level3-9", 0);
		PlayerPrefs.SetInt("Level3-10", 0);
		// Stamped so VerifyData skips its repair on later launches.
		PlayerPrefs.SetInt("DataVerified", DataVerificationCode);
		Text_Wallet.Text = PlayerPrefs.GetInt("PlayerCoins").ToString();
		// Runs last, so its FogOn value replaces the one set above.
		GetIOS_Device();
	}

	public virtual void SetCurrentGun()
	{
		// A value outside 0 to 4 leaves the cursor where it is.
		int @int = PlayerPrefs.GetInt("CurrentGun");
		switch (@int)
		{
		case 0:
			GunCursor.position = Button_BounceGun.transform.position;
			break;
		case 1:
			GunCursor.position = Button_Laser.transform.position;
			break;
		case 2:
			GunCursor.position = Button_Shotgun.transform.position;
			break;
		case 3:
			GunCursor.position = Button_DoubleLaser.transform.position;
			break;
		case 4:
			GunCursor.position = Button_Bazooka.transform.position;
			break;
		}
	}

	public virtual UIButton GetCurrentGunButton()
	{
		int @int = PlayerPrefs.GetInt("CurrentGun");
		switch (@int)
		{
		case 0:
			return Button_BounceGun;
		case 1:
			return Button_Laser;
		case 2:
			return Button_Shotgun;
		case 3:
			return Button_DoubleLaser;
		case 4:
			return Button_Bazooka;
		default:
			return null;
		}
	}

	public virtual void GetIOS_Device()
	{
		// FogOn becomes 1 only on first- and second-generation iPads, and 0 otherwise.
		if (iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen)
		{
			PlayerPrefs.SetFloat("FogOn", 1f);
		}
		else
		{
			PlayerPrefs.SetFloat("FogOn", 0f);
		}
	}

	public virtual void JoystickToggle()
	{
		// State 1 writes 0 and state 0 writes 1. Any other state writes nothing. The same pattern
		// applies in the three toggle handlers below.
		if (JoystickToggleScript.StateNum == 1)
		{
			PlayerPrefs.SetInt("JoystickControls", 0);
		}
		if (JoystickToggleScript.StateNum == 0)
		{
			PlayerPrefs.SetInt("JoystickControls", 1);
		}
		PlayerPrefs.Save();
	}

	public virtual void ControlsVisible()
	{
		if (ControlsOnToggleScript.StateNum == 1)
		{
			PlayerPrefs.SetInt("ControlsVisible", 0);
		}
		if (ControlsOnToggleScript.StateNum == 0)
		{
			PlayerPrefs.SetInt("ControlsVisible", 1);
		}
		PlayerPrefs.Save();
	}

	public virtual void SoundToggle()
	{
		if (SoundToggleScript.StateNum == 1)
		{
			PlayerPrefs.SetFloat("MusicVolume", 0f);
		}
		if (SoundToggleScript.StateNum == 0)
		{
			PlayerPrefs.SetFloat("MusicVolume", 1f);
		}
		// The new volume is applied immediately, not only saved.
		AudioListener.volume = PlayerPrefs.GetFloat("MusicVolume");
		PlayerPrefs.Save();
	}

	public virtual void EffectQuality()
	{
		if (EffectOnToggleScript.StateNum == 1)
		{
			PlayerPrefs.SetFloat("FogOn", 0f);
		}
		if (EffectOnToggleScript.StateNum == 0)
		{
			PlayerPrefs.SetFloat("FogOn", 1f);
		}
		PlayerPrefs.Save();
	}

	public virtual void SetGunButtons()
	{
		// The bounce gun button is never disabled here.
		Button_Laser.controlIsEnabled = HasWeapon1 == 1;
		Button_Shotgun.controlIsEnabled = HasWeapon2 == 1;
		Button_DoubleLaser.controlIsEnabled = HasWeapon3 == 1;
		Button_Bazooka.controlIsEnabled = HasWeapon4 == 1;
	}

	public virtual void UnlockGun(int gun)
	{
		// Acts only while the Player Stats Panel is current, and only for guns 1 to 4. No pref or
		// cached flag changes, so the next SetGunButtons call disables the button again unless the
		// gun is owned.
		if (!(PanelManager.CurrentPanel == null) && !(PanelManager.CurrentPanel.name != "Player Stats Panel"))
		{
			switch (gun)
			{
			case 1:
				Button_Laser.controlIsEnabled = true;
				break;
			case 2:
				Button_Shotgun.controlIsEnabled = true;
				break;
			case 3:
				Button_DoubleLaser.controlIsEnabled = true;
				break;
			case 4:
				Button_Bazooka.controlIsEnabled = true;
				break;
			}
		}
	}

	public virtual void UpdateIndicators()
	{
		BroadcastMessage("SetIndicatorImage");
	}

	public virtual void GunSelect_BounceGun()
	{
		// Each GunSelect method keeps the cursor, the "CurrentGun" pref and
		// PlayerControl.CurrentGun on the same index, then refreshes the sliders.
		GunCursor.position = Button_BounceGun.transform.position;
		PlayerPrefs.SetInt("CurrentGun", 0);
		PlayerControl.CurrentGun = 0;
		UpdateSliders();
	}

	public virtual void GunSelect_Laser()
	{
		GunCursor.position = Button_Laser.transform.position;
		PlayerPrefs.SetInt("CurrentGun", 1);
		PlayerControl.CurrentGun = 1;
		UpdateSliders();
	}

	public virtual void GunSelect_Shotgun()
	{
		GunCursor.position = Button_Shotgun.transform.position;
		PlayerPrefs.SetInt("CurrentGun", 2);
		PlayerControl.CurrentGun = 2;
		UpdateSliders();
	}

	public virtual void GunSelect_DoubleLaser()
	{
		GunCursor.position = Button_DoubleLaser.transform.position;
		PlayerPrefs.SetInt("CurrentGun", 3);
		PlayerControl.CurrentGun = 3;
		UpdateSliders();
	}

	public virtual void GunSelect_Bazooka()
	{
		GunCursor.position = Button_Bazooka.transform.position;
		PlayerPrefs.SetInt("CurrentGun", 4);
		PlayerControl.CurrentGun = 4;
		UpdateSliders();
	}

	public virtual void GoBack()
	{
		// Credits goes back to Extras, You Sure goes back to Player Stats, and every other panel
		// returns to Main. With no current panel, nothing happens.
		if (!(PanelManager.CurrentPanel == null))
		{
			if (PanelManager.CurrentPanel.name == "Credits Panel")
			{
				ToExtras();
			}
			else if (PanelManager.CurrentPanel.name == "You Sure Panel")
			{
				ToPlayerStats();
			}
			else
			{
				ToMain();
			}
		}
	}

	public virtual void UpdateSliders()
	{
		float num = default(float);
		float num2 = default(float);
		float num3 = default(float);
		float num4 = default(float);
		// The divisors 200 and 10 match the default caps in NewGameSetUp. For example,
		// LaserMaxAmmo 50 and LaserRange 4 give 0.25 and 0.4. A gun index outside 0 to 4 leaves
		// the sliders and text as they were.
		int @int = PlayerPrefs.GetInt("CurrentGun");
		switch (@int)
		{
		case 0:
			num = PlayerPrefs.GetInt("GunMaxAmmo");
			num2 = PlayerPrefs.GetInt("GunRange");
			num3 = num / 200f;
			num4 = num2 / 10f;
			AmmoCountSlider.Value = num3;
			RangeSlider.Value = num4;
			// Shows current ammo over max ammo, for example "20/20".
			Text_CurrentAmmo.Text = PlayerPrefs.GetInt("GunAmmo").ToString() + "/" + PlayerPrefs.GetInt("GunMaxAmmo");
			break;
		case 1:
			num = PlayerPrefs.GetInt("LaserMaxAmmo");
			num2 = PlayerPrefs.GetInt("LaserRange");
			num3 = num / 200f;
			num4 = num2 / 10f;
			AmmoCountSlider.Value = num3;
			RangeSlider.Value = num4;
			Text_CurrentAmmo.Text = PlayerPrefs.GetInt("LaserAmmo").ToString() + "/" + PlayerPrefs.GetInt("LaserMaxAmmo");
			break;
		case 2:
			num = PlayerPrefs.GetInt("ShotgunMaxAmmo");
			num2 = PlayerPrefs.GetInt("ShotgunRange");
			num3 = num / 200f;
			num4 = num2 / 10f;
			AmmoCountSlider.Value = num3;
			RangeSlider.Value = num4;
			Text_CurrentAmmo.Text = PlayerPrefs.GetInt("ShotgunAmmo").ToString() + "/" + PlayerPrefs.GetInt("ShotgunMaxAmmo");
			break;
		case 3:
			num = PlayerPrefs.GetInt("DoubleLaserMaxAmmo");
			num2 = PlayerPrefs.GetInt("DoubleLaserRange");
			num3 = num / 200f;
			num4 = num2 / 10f;
			AmmoCountSlider.Value = num3;
			RangeSlider.Value = num4;
			Text_CurrentAmmo.Text = PlayerPrefs.GetInt("DoubleLaserAmmo").ToString() + "/" + PlayerPrefs.GetInt("DoubleLaserMaxAmmo");
			break;
		case 4:
			num = PlayerPrefs.GetInt("BazookaMaxAmmo");
			num2 = PlayerPrefs.GetInt("BazookaRange");
			num3 = num / 200f;
			num4 = num2 / 10f;
			AmmoCountSlider.Value = num3;
			RangeSlider.Value = num4;
			Text_CurrentAmmo.Text = PlayerPrefs.GetInt("BazookaAmmo").ToString() + "/" + PlayerPrefs.GetInt("BazookaMaxAmmo");
			break;
		}
	}

	public virtual void UnlockLevels()
	{
		// Sets every level in worlds 1 to 3 to 1. The Level0 keys are not touched.
		PlayerPrefs.SetInt("Level1-1", 1);
		PlayerPrefs.SetInt("Level1-2", 1);
		PlayerPrefs.SetInt("Level1-3", 1);
		PlayerPrefs.SetInt("Level1-4", 1);
		PlayerPrefs.SetInt("Level1-5", 1);
		PlayerPrefs.SetInt("Level1-6", 1);
		PlayerPrefs.SetInt("Level1-7", 1);
		PlayerPrefs.SetInt("Level1-8", 1);
		PlayerPrefs.SetInt("Level1-9", 1);
		PlayerPrefs.SetInt("Level1-10", 1);
		PlayerPrefs.SetInt("Level2-1", 1);
		PlayerPrefs.SetInt("Level2-2", 1);
		PlayerPrefs.SetInt("Level2-3", 1);
		PlayerPrefs.SetInt("Level2-4", 1);
		PlayerPrefs.SetInt("Level2-5", 1);
		PlayerPrefs.SetInt("Level2-6", 1);
		PlayerPrefs.SetInt("Level2-7", 1);
		PlayerPrefs.SetInt("Level2-8", 1);
		PlayerPrefs.SetInt("Level2-9", 1);
		PlayerPrefs.SetInt("Level2-10", 1);
		PlayerPrefs.SetInt("Level3-1", 1);
		PlayerPrefs.SetInt("Level3-2", 1);
		PlayerPrefs.SetInt("Level3-3", 1);
		PlayerPrefs.SetInt("Level3-4", 1);
		PlayerPrefs.SetInt("Level3-5", 1);
		PlayerPrefs.SetInt("Level3-6", 1);
		PlayerPrefs.SetInt("Level3-7", 1);
		PlayerPrefs.SetInt("Level3-8", 1);
		PlayerPrefs.SetInt("Level3-9", 1);
		PlayerPrefs.SetInt("Level3-10", 1);
	}

	public virtual void LinkToFacebook()
	{
		// The bonus is paid once: the flag is cleared, the marker is hidden, and 100 coins are
		// added, for example 250 becomes 350. The page opens every time. The Twitter and YouTube
		// methods below work the same way.
		if (PlayerPrefs.GetInt("facebook") == 1)
		{
			PlayerPrefs.SetInt("facebook", 0);
			FacebookReward.SetActive(false);
			int num = PlayerPrefs.GetInt("PlayerCoins") + 100;
			Text_Wallet.Text = num.ToString();
			PlayerPrefs.SetInt("PlayerCoins", num);
		}
		Application.OpenURL("http://www.facebook.com/rallarogames");
	}

	public virtual void LinkToTwitter()
	{
		if (PlayerPrefs.GetInt("twitter") == 1)
		{
			PlayerPrefs.SetInt("twitter", 0);
			TwitterReward.SetActive(false);
			int num = PlayerPrefs.GetInt("PlayerCoins") + 100;
			Text_Wallet.Text = num.ToString();
			PlayerPrefs.SetInt("PlayerCoins", num);
		}
		Application.OpenURL("http://www.twitter.com/RallaRoGames");
	}

	public virtual void LinkToYoutube()
	{
		if (PlayerPrefs.GetInt("youtube") == 1)
		{
			PlayerPrefs.SetInt("youtube", 0);
			YoutubeReward.SetActive(false);
			int num = PlayerPrefs.GetInt("PlayerCoins") + 100;
			Text_Wallet.Text = num.ToString();
			PlayerPrefs.SetInt("PlayerCoins", num);
		}
		Application.OpenURL("http://www.youtube.com/user/rallaroent");
	}

	public virtual void Rate()
	{
		// Records that the player rated the game, then opens the store review page, passing the
		// Fire TV flag.
		PlayerPrefs.SetInt("hasRated", 1);
		EtceteraAndroid.openReviewPageInPlayStore(DevicePrefs.OnFireTv);
	}

	public virtual void LinkToInternalMoreGames()
	{
		Application.OpenURL(Globals.MoreGamesInternalLink);
	}

	public virtual void OnApplicationFocus(bool focusStatus)
	{
		// Losing focus freezes scaled time and pauses audio. Regaining focus sets timeScale to 1
		// rather than to its earlier value.
		if (!focusStatus)
		{
			Time.timeScale = 0f;
			AudioListener.pause = true;
		}
		else
		{
			Time.timeScale = 1f;
			AudioListener.pause = false;
		}
	}
}
