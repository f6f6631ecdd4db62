/*
 * Runs a world-select scene. On start it logs the loaded scene to analytics, picks the console or
 * standard set of gun-select buttons, places the player at a door or edge spawn point and fades
 * the screen in. Each frame, Update turns the Pause button into press and release events on
 * whichever button pauseButton points to, handles quit and back input, and polls the two
 * neighbor-world colliders. Pause, TutorialPopUp and ExitGame freeze Time.timeScale, while Resume
 * and CancelExit undo this. The static fields FromLevel, PreOrNext and gamePaused keep their
 * values across scene loads, and Manager holds the instance that last ran Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using Random = UnityEngine.Random;

[Serializable]
public class LevelSelectController : MonoBehaviour
{
	[Header("Name")]
	public string MapName;

	[Header("WindowsPhone")] 
	public GameObject BGCamera;
	public GameObject WindowBG;

	[Header("Neighbor Worlds")]
	public string NextWorld;
	public string PrevWorld;
	public LevelSelectCol NextCol;
	public LevelSelectCol PrevCol;
	public GameObject FadeObj;
	public GameObject QuitScreen;
	/// <summary>
	/// Taken from the main camera in Awake; FadeOut fades this object's audio to silence.
	/// </summary>
	private GameObject SoundTrack;

	[Header("Spawn")]
	public GameObject spawnPointA;
	public GameObject spawnPointB;
	/// <summary>
	/// Indexed by door number minus one: doors "1" to "10" use entries 0 to 9, so door 10 needs ten
	/// entries.
	/// </summary>
	public Transform[] LevelDoorSpawnPoints;
	public GameObject player;
	[NonSerialized]
	public static bool FromLevel = true;
	[NonSerialized]
	public static bool PreOrNext;

	[Header("Panel")]
	public UIPanelManager PanelManager;

	[Header("Controller Sounds")]
	public AudioSource Sound_BackButton;

	[Header("Pause Buttons")]
	public UIButton Button_Pause;
	public UIButton Button_Resume_FromPause;
	public UIButton Button_Resume_FromTutorial;
	/// <summary>
	/// The button that receives synthesized Pause input. It is swapped between Button_Pause and the
	/// two resume buttons, so the same key either pauses or resumes.
	/// </summary>
	private UIButton pauseButton;

	[Header("Gun Select in Pause")]
	public UIButton Button_BounceGunE;
	public UIButton Button_LaserE;
	public UIButton Button_ShotgunE;
	public UIButton Button_DoubleLaserE;
	public UIButton Button_BazookaE;
	public Transform GunCursorE;

	[Header("Gun Select in Pause Console")]
	public UIButton Button_BounceGunC;
	public UIButton Button_LaserC;
	public UIButton Button_ShotgunC;
	public UIButton Button_DoubleLaserC;
	public UIButton Button_BazookaC;
	public Transform GunCursorC;

	/// <summary>
	/// Read from PlayerPrefs in Start; only the value 1 enables the matching button in
	/// SetGunButtons.
	/// </summary>
	private int HasWeapon1;
	private int HasWeapon2;
	private int HasWeapon3;
	private int HasWeapon4;
	/// <summary>
	/// Resolved in Start from the C or E set, so these are null until Start has run.
	/// </summary>
	private UIButton Button_BounceGun;
	private UIButton Button_Laser;
	private UIButton Button_Shotgun;
	private UIButton Button_DoubleLaser;
	private UIButton Button_Bazooka;
	private Transform GunCursor;

	[Header("Toggle Buttons")]
	public UIStateToggleBtn JoystickToggleScript;
	public UIStateToggleBtn ControlsOnToggleScript;
	public UIStateToggleBtn EffectOnToggleScript;
	public UIStateToggleBtn SoundToggleScript;

	[Header("References to HUD")]
	public GameObject GearGUI;
	public GameObject CoinGUI;
	public GameObject EnergyMeterGUI;
	public GameObject PlayerEnergy;

    [Header("Tutorial")] 
    public TutorialPopUpScreen TutorialScreen;

	[NonSerialized] 
	public static bool gamePaused;
    /// <summary>
    /// Reused for every synthesized pointer event; it is reset before each use.
    /// </summary>
    private POINTER_INFO ptr;
	[NonSerialized]
	public static LevelSelectController Manager;
	/// <summary>
	/// Set by the world and shop transition coroutines; it stops WholeNewWorld from starting a
	/// second transition.
	/// </summary>
	public bool transitionStarted;
	public virtual void Awake()
	{
		Manager = this;

		// Reset bonus level modifier when entering level select menu
		PlayerPrefs.SetInt("BonusModifier", 0);
		PlayerPrefs.Save();
		
		SoundTrack = Camera.main.gameObject;
		// Overall volume scales with the stored MusicVolume, which reads as 0 when the key is
		// absent.
		AudioListener.volume = 1.0f * PlayerPrefs.GetFloat("MusicVolume");
	}

	public virtual void Start()
	{
        // The analytics event is only sent when an integration manager exists in the scene.
        if (UnityAnalyticsIntegration.Manager != null)
        {
            var customEvent = new Dictionary<string, System.Object>();

            customEvent["LevelNumber"] = Application.loadedLevelName;

            UnityAnalytics.CustomEvent("Level", customEvent);
        }
        ptr = new POINTER_INFO();
		pauseButton = Button_Pause;
		// The console button set and cursor are used when OnFireTv is set; otherwise the standard
		// set is used.
		Button_BounceGun = DevicePrefs.OnFireTv ? Button_BounceGunC : Button_BounceGunE;
		Button_Laser = DevicePrefs.OnFireTv ? Button_LaserC : Button_LaserE;
		Button_Shotgun = DevicePrefs.OnFireTv ? Button_ShotgunC : Button_ShotgunE;
		Button_DoubleLaser = DevicePrefs.OnFireTv ? Button_DoubleLaserC : Button_DoubleLaserE;
		Button_Bazooka = DevicePrefs.OnFireTv ? Button_BazookaC : Button_BazookaE;
		GunCursor = DevicePrefs.OnFireTv ? GunCursorC : GunCursorE;
		PanelManager.BringIn("Main Panel");
		HasWeapon1 = PlayerPrefs.GetInt ("Laser");
		HasWeapon2 = PlayerPrefs.GetInt ("Shotgun");
		HasWeapon3 = PlayerPrefs.GetInt ("DoubleLaser");
		HasWeapon4 = PlayerPrefs.GetInt ("Bazooka");

		// Places the player before the fade-in begins.
		PreviousLevelDoorSpawn();

		FadeObj.SetActive(true);
        // The tween is named so that FadeOut can stop it by name. On completion it calls
        // TurnOffFadeObj on this object.
        iTween.FadeTo(FadeObj, iTween.Hash("name", "FadeTween", "alpha", 0, "time", 0.5f, "oncomplete", "TurnOffFadeObj", "oncompletetarget", gameObject));
    }

    public virtual void Update()
    {
        // Pause is forwarded as a press, then a release, on pauseButton, so that button's own
        // click handling decides whether to pause or resume.
        if (Input.GetButtonDown("Pause"))
        {
            ptr.Reset(0);
            ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
            pauseButton.OnInput(ref ptr);
        }
        else if (Input.GetButtonUp("Pause"))
        {
            ptr.Reset(0);
            ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
            pauseButton.OnInput(ref ptr);
        }
			
		// On console, the Menu key toggles between Pause and Resume directly.
		if ((DevicePrefs.OnFireTv) && (Input.GetKeyDown(KeyCode.Menu)))
		{
			if (gamePaused)
				Resume ();
			else
				Pause ();
		}

        // Jump while the quit screen is showing confirms quitting.
        if (Input.GetButtonDown("Jump") && QuitScreen.activeSelf == true)
        {
            Quit();
        }

		//Keyboard Input
		if (!DevicePrefs.OnFireTv)
		{
			// Escape or BackXbox opens the quit confirmation; this is skipped on console.
			if ((Input.GetKeyDown(KeyCode.Escape)) || (Input.GetButtonDown("BackXbox")))
			{
				ExitGame();
			}
		}

		WholeNewWorld ();
	
		if (Input.GetButtonDown("Jump") && QuitScreen.activeSelf == true)
		{
			Quit();
		}

		// Button1 on console, while not paused, closes an open quit screen or otherwise leaves for
		// the title scene.
		if ((DevicePrefs.OnFireTv) && (Input.GetButtonDown("Button1")) && (!gamePaused))
		{
			if (QuitScreen.activeSelf == true)
			{
                Sound_BackButton.Play();
                CancelExit();
			}
			else
			{
				ExitLevel ();
			}
		}

		// While paused on console, Jump and Fire1 drive the pause menu.
		if ((DevicePrefs.OnFireTv) && (gamePaused))
			ConsoleController ();
	}

	/// <summary>
	/// Shows the tutorial panel and freezes time. pauseButton then points at the tutorial resume
	/// button, so the Pause key closes the tutorial through that button.
	/// </summary>
	public virtual void TutorialPopUp (string title, string dscrptn1, string dscrptn2, Material image)
	{
		PanelManager.BringIn("Tutorial Panel");

        TutorialScreen.Activate (title, dscrptn1, dscrptn2, image);

		gamePaused = true;
		Time.timeScale = 0;

        pauseButton = Button_Resume_FromTutorial;
    }

	/// <summary>
	/// Keys 1 to 4 enable the matching gun buttons through UnlockGun.
	/// </summary>
	public virtual void DebugInput ()
	{
		if (Input.GetKeyDown (KeyCode.Alpha1))
			UnlockGun (1);
		if (Input.GetKeyDown (KeyCode.Alpha2))
			UnlockGun (2);
		if (Input.GetKeyDown (KeyCode.Alpha3))
			UnlockGun (3);
		if (Input.GetKeyDown (KeyCode.Alpha4))
			UnlockGun (4);
		
	}

	/// <summary>
	/// Releasing Jump resumes play; pressing Fire1 goes to the shop through Shop.
	/// </summary>
	public virtual void ConsoleController ()
	{
		if (Input.GetButtonUp ("Jump"))
			Resume ();

		if (Input.GetButtonDown ("Fire1"))
			Shop ();
	}

	/// <summary>
	/// Acts only while a pause panel is current. Guns 1 to 4 enable Laser, Shotgun, DoubleLaser and
	/// Bazooka; any other value does nothing.
	/// </summary>
	public virtual void UnlockGun (int gun)
	{
		if ((PanelManager.CurrentPanel == null) || ((PanelManager.CurrentPanel.name != "Pause Panel") && (PanelManager.CurrentPanel.name != "Pause Panel Console")))
			return;

		switch (gun) {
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

	/// <summary>
	/// Each toggle shows the inverse of its stored value: a stored 0 gives state 1, and any nonzero
	/// value gives state 0. The toggle handlers below write the same mapping back.
	/// </summary>
	public virtual void SetOptionToggleButtons ()
	{
		//JOYSTICK
		if(PlayerPrefs.GetInt ("JoystickControls") == 0)
			JoystickToggleScript.SetToggleState (1);
		else
			JoystickToggleScript.SetToggleState (0);

		//CONTROLS TOGGLE ON/OFF
		if(PlayerPrefs.GetInt ("ControlsVisible") == 0)
			ControlsOnToggleScript.SetToggleState (1);
		else
			ControlsOnToggleScript.SetToggleState (0);

		//EFFECTS 
		if(PlayerPrefs.GetFloat ("FogOn") == 0)
			EffectOnToggleScript.SetToggleState (1);
		else
			EffectOnToggleScript.SetToggleState (0);

		//SOUND 
		if(PlayerPrefs.GetFloat ("MusicVolume") == 0)
			SoundToggleScript.SetToggleState (1);
		else
			SoundToggleScript.SetToggleState (0);
	}

	/// <summary>
	/// Moves the cursor onto the button for stored gun ids 0 to 4; any other id leaves the cursor
	/// where it is.
	/// </summary>
	public virtual void SetCurrentGun ()
	{
		int currentGunID = PlayerPrefs.GetInt ("CurrentGun");

		switch (currentGunID) 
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

	/// <summary>
	/// Uses the same id mapping as SetCurrentGun and returns null for ids outside 0 to 4.
	/// </summary>
	public virtual UIButton GetCurrentGunButton ()
	{
		int currentGunID = PlayerPrefs.GetInt ("CurrentGun");
		switch (currentGunID) 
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
		}
		
		return null;
	}
	
	public virtual void SetGunButtons ()
	{
		Button_Laser.controlIsEnabled = HasWeapon1 == 1;
		Button_Shotgun.controlIsEnabled = HasWeapon2 == 1;
		Button_DoubleLaser.controlIsEnabled = HasWeapon3 == 1;
		Button_Bazooka.controlIsEnabled = HasWeapon4 == 1;
	}

	/// <summary>
	/// Freezes time, shows the console or standard pause panel, syncs the toggles, gun buttons and
	/// cursor, then lowers volume to 20%; for example, MusicVolume 1 gives 0.2.
	/// </summary>
	public virtual void Pause()
	{
		gamePaused = true;
		Time.timeScale = 0;
		
		if ((DevicePrefs.OnFireTv))
		{
			Transform cur = PanelManager.transform.Find ("Pause Panel Console");
			// On console, the gun button the panel's start button focuses is the current gun's; it
			// must be set before BringIn.
			UIPanelBase trg = (UIPanelBase) cur.gameObject.GetComponent (typeof(UIPanelBase));
			trg.XBoxButtonStartButton = GetCurrentGunButton();
			PanelManager.BringIn("Pause Panel Console");
		}
		else
		{
			PanelManager.BringIn("Pause Panel");
			SetCurrentGun ();
		}
		
		SetOptionToggleButtons ();
		SetGunButtons ();
		SetCurrentGun ();
		
		// From now on the Pause key presses the resume button.
		pauseButton = Button_Resume_FromPause;
		
		//lower sound fx
		AudioListener.volume = 0.2f * PlayerPrefs.GetFloat("MusicVolume");
	}

	/// <summary>
	/// Restores time and full volume and points the Pause key back at the pause button.
	/// </summary>
	public virtual void Resume ()
	{
		gamePaused = false;
		Time.timeScale = 1;

		PanelManager.BringIn("Main Panel");
        pauseButton = Button_Pause;
        AudioListener.volume = 1.0f * PlayerPrefs.GetFloat("MusicVolume");
    }

	/// <summary>
	/// Unpauses and increments TotalAttempts before loading the shop. GetInt reads 0 for an absent
	/// key, so the first call stores 1.
	/// </summary>
	public virtual void Shop ()
	{		
		gamePaused = false;
		Time.timeScale = 1;
		PlayerControl.Halfway = false;

		//keep track of restart attempts
		int totalAttempts = PlayerPrefs.GetInt("TotalAttempts");
		totalAttempts++;
		PlayerPrefs.SetInt("TotalAttempts", totalAttempts);
		
		LoadShop();

	}
	
	/// <summary>
	/// WaitForSeconds runs on scaled time, so the scene loads 0.5 s after the fade starts only
	/// while Time.timeScale is nonzero.
	/// </summary>
	public         IEnumerator TransitionToSkateShop()
	{
		transitionStarted = true;
		
		StartCoroutine(FadeOut());
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("SKATE SHOP");
    }
	
	/// <summary>
	/// Records the shop as both the target and the current level, then loads it at once without a
	/// fade.
	/// </summary>
	public virtual void LoadShop ()
    {
		LevelLoadDoor.LevelToLoadName = "SKATE SHOP";
		LevelLoadDoor.currentLevel = "SKATE SHOP";
		
		Application.LoadLevel("SKATE SHOP");
    }
	
	/// <summary>
	/// LoadTitle runs after 0.7 s of scaled time, after the 0.5 s fade has finished.
	/// </summary>
	public virtual void ExitLevel ()
	{
		PlayerPrefs.SetInt("MusicStartTime", 0);
		
		StartCoroutine(FadeOut());
		Invoke("LoadTitle", 0.7f);
	}
	
	public virtual void LoadTitle ()
	{
		Application.LoadLevel("TitleMenu");
    }

	/// <summary>
	/// Sets PreOrNext so that the previous world places the player at its spawnPointB, then loads
	/// PrevWorld after 0.7 s.
	/// </summary>
	public         IEnumerator ToPreviousWorld()
    {
        transitionStarted = true;
        PreOrNext = true;
        StartCoroutine(FadeOut());
        yield return new WaitForSeconds(0.7f);
        Application.LoadLevel(PrevWorld);
    }

	/// <summary>
	/// Clears PreOrNext so that the next world places the player at its spawnPointA, then loads
	/// NextWorld after 0.7 s.
	/// </summary>
	public         IEnumerator ToNextWorld()
    {
        transitionStarted = true;
        PreOrNext = false;
        StartCoroutine(FadeOut());
        yield return new WaitForSeconds(0.7f);
        Application.LoadLevel(NextWorld);
    }

    public void TurnOffFadeObj()
    {
        FadeObj.SetActive(false);
    }

	/// <summary>
	/// Fades the soundtrack volume to 0 with pitch 1 over 0.5 s. It stops any fade-in still
	/// running, so the two alpha tweens do not compete, then waits one frame and fades FadeObj to
	/// opaque over 0.5 s.
	/// </summary>
	public         IEnumerator FadeOut()
	{
		FadeObj.SetActive(true);
	    iTween.AudioTo(SoundTrack, 0, 1.0f, 0.5f);
	    iTween.StopByName(FadeObj, "FadeTween");
        yield return new WaitForSeconds(0);
        iTween.FadeTo(FadeObj, iTween.Hash("alpha", 1.0f, "time", 0.5f));
    }

	/// <summary>
	/// Each GunSelect method moves the cursor, stores the gun id (0 to 4, as in SetCurrentGun),
	/// sets PlayerControl.CurrentGun and sends ChangeGun to LevelManager.player.
	/// </summary>
	public virtual void GunSelect_BounceGun ()
	{
		GunCursor.position = Button_BounceGun.transform.position;
		PlayerPrefs.SetInt("CurrentGun" , 0);
		PlayerControl.CurrentGun = 0;
		LevelManager.player.SendMessage ("ChangeGun");
	}

	public virtual void GunSelect_Laser ()
	{
		GunCursor.position = Button_Laser.transform.position;
		PlayerPrefs.SetInt("CurrentGun" , 1);
		PlayerControl.CurrentGun = 1;
		LevelManager.player.SendMessage ("ChangeGun");
	}

	public virtual void GunSelect_Shotgun ()
	{
		GunCursor.position = Button_Shotgun.transform.position;
		PlayerPrefs.SetInt("CurrentGun" , 2);
		PlayerControl.CurrentGun = 2;
		LevelManager.player.SendMessage ("ChangeGun");
	}

	public virtual void GunSelect_DoubleLaser ()
	{
		GunCursor.position = Button_DoubleLaser.transform.position;
		PlayerPrefs.SetInt("CurrentGun" , 3);
		PlayerControl.CurrentGun = 3;
		LevelManager.player.SendMessage ("ChangeGun");
	}

	public virtual void GunSelect_Bazooka ()
	{
		GunCursor.position = Button_Bazooka.transform.position;
		PlayerPrefs.SetInt("CurrentGun" , 4);
		PlayerControl.CurrentGun = 4;
		LevelManager.player.SendMessage ("ChangeGun");
	}

	/// <summary>
	/// State 1 stores 0 and state 0 stores 1; any other state leaves the preference unchanged. Each
	/// of the four toggle handlers saves at once.
	/// </summary>
	public virtual void JoystickToggle ()
	{
		if((JoystickToggleScript.StateNum) == 1)
			PlayerPrefs.SetInt ("JoystickControls", 0);

		if((JoystickToggleScript.StateNum) == 0)
			PlayerPrefs.SetInt ("JoystickControls", 1);

		PlayerPrefs.Save ();
	}

	public virtual void ControlsVisibleToggle ()
	{
		if((ControlsOnToggleScript.StateNum) == 1)
			PlayerPrefs.SetInt ("ControlsVisible", 0);
			
		if((ControlsOnToggleScript.StateNum) == 0)
			PlayerPrefs.SetInt ("ControlsVisible", 1);

		PlayerPrefs.Save ();
	}

	public virtual void EffectsToggle ()
	{
		if ((EffectOnToggleScript.StateNum) == 1) 
		{
		  	PlayerPrefs.SetFloat ("FogOn", 0);
		}
			
		if ((EffectOnToggleScript.StateNum) == 0) 
		{
		  	PlayerPrefs.SetFloat ("FogOn", 1);
		}

		PlayerPrefs.Save ();
	}

	public virtual void SoundToggle ()
	{
		if((SoundToggleScript.StateNum) == 1)
			PlayerPrefs.SetFloat ("MusicVolume", 0);
			
		if((SoundToggleScript.StateNum) == 0)
			PlayerPrefs.SetFloat ("MusicVolume", 1);
			
        // Applies the 20% paused level, since this toggle lives in the pause menu.
        AudioListener.volume = 0.2f * PlayerPrefs.GetFloat("MusicVolume");

        PlayerPrefs.Save ();
	}

	public virtual void WholeNewWorld ()
	{
		// Checked every frame; once a world transition has started, a collider that stays hit
		// starts no other.
		if (transitionStarted)
			return;
		if (PrevCol.Hit == true)
			StartCoroutine(ToPreviousWorld());
		else if (NextCol.Hit == true)
			StartCoroutine(ToNextWorld());
	}

	/// <summary>
	/// Splits PrevSceneName on '-' and takes the second piece as a door number. For example, "X-3"
	/// with FromLevel true gives "3" and the spawn at LevelDoorSpawnPoints[2]. An empty name yields
	/// a single piece, which gives "0" and the default case.
	/// </summary>
	public virtual void PreviousLevelDoorSpawn ()
	{
		string    prevLevel = Globals.GetString("PrevSceneName", string.Empty);
		string[] levelString = prevLevel.Split('-');
        string    doorValue  = (levelString != null && levelString.Length >= 2 && FromLevel) ? levelString[1] : "0";
		
		print ("DS: " + prevLevel + ", " + FromLevel + ", " + doorValue);

		switch (doorValue)
		{
		case "1":
			player.transform.position = LevelDoorSpawnPoints[0].position;
			break;
		
		case "2":
			player.transform.position = LevelDoorSpawnPoints[1].position;
			break;
		
		case "3":
			player.transform.position = LevelDoorSpawnPoints[2].position;
			break;
		
		case "4":
			player.transform.position = LevelDoorSpawnPoints[3].position;
			break;
		
		case "5":
			player.transform.position = LevelDoorSpawnPoints[4].position;
			break;
		
		case "6":
			player.transform.position = LevelDoorSpawnPoints[5].position;
			break;
		
		case "7":
			player.transform.position = LevelDoorSpawnPoints[6].position;
			break;
		
		case "8":
			player.transform.position = LevelDoorSpawnPoints[7].position;
			break;
		
		case "9":
			player.transform.position = LevelDoorSpawnPoints[8].position;
			break;
		
		case "10":
			player.transform.position = LevelDoorSpawnPoints[9].position;
			break;
		
		// No door matched, so the spawn is chosen by the direction of the last world change, and
		// PreOrNext is reset to false.
		default:
			if (PreOrNext == true)
			{
				player.transform.position = spawnPointB.transform.position;
				PreOrNext = false;
			}
			
			else if (PreOrNext == false)
			{
				player.transform.position = spawnPointA.transform.position;
				PreOrNext = false;
			}
			break;
		}

		FromLevel = false;
	}
	
	/// <summary>
	/// Freezes time for the quit screen without setting gamePaused, so CancelExit can tell whether
	/// a pause menu is also open.
	/// </summary>
	public virtual void ExitGame ()
	{
		Time.timeScale = 0;
		QuitScreen.SetActive(true);
		AudioListener.volume = 0.2f * PlayerPrefs.GetFloat("MusicVolume");
	}

	/// <summary>
	/// Restores time and full volume only when no pause menu is open; otherwise it keeps the paused
	/// 20% level.
	/// </summary>
	public virtual void CancelExit ()
	{
		if (!gamePaused)
        	Time.timeScale = 1;
        
		QuitScreen.SetActive(false);
		Sound_BackButton.Play();
        AudioListener.volume = (gamePaused ? 0.2f : 1.0f) * PlayerPrefs.GetFloat("MusicVolume");
    }

	public virtual void Quit()
	{
        print ("QUIT GAME");
		Application.Quit();
	}
    public virtual void OnApplicationFocus(bool focusStatus)
    {
        // Freezes time and audio when focus is lost. Regaining focus restores time only if no
        // pause menu, tutorial or quit screen holds it frozen.
        if (!focusStatus)
        {
            Time.timeScale      = 0;
            AudioListener.pause = true;
        }
        else
        {
            if (!gamePaused && !QuitScreen.activeSelf)
                Time.timeScale  = 1;
            AudioListener.pause = false;
        }
    }

    /// <summary>
    /// Empty.
    /// </summary>
    public virtual void Main ()
    {
    }
}
