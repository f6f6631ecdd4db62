/*
 * Runs one level's HUD and flow: it picks a health bar from the saved max health, drives the
 * intro, pause, tutorial, quit and game-over panels through PanelManager, and routes keys and
 * controller buttons to those same actions. The static gamePaused flag, Time.timeScale and
 * AudioListener.volume are managed by Pause, Resume, TutorialPopUp, ExitGame and CancelExit, so
 * changing one of these paths means checking the others. Leaving the level goes through FadeOut
 * and a delayed Invoke of a loader. A separate path snaps random or boss action shots into a
 * texture that can be shared as a JPEG.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

/// <summary>
/// Manager, HealthMeter and gamePaused are static, so they hold whatever the last instance to set
/// them wrote.
/// </summary>
[Serializable]
public class LevelController : MonoBehaviour
{

    [Header("Panel")]
    public UIPanelManager PanelManager;

    [Header("WindowsPhone")]
    public GameObject BGCamera;
    public GameObject WindowBG;
    
    [Header("QuitScreen")]
    public GameObject QuitScreen;
    public AudioSource Sound_BackButton;

    [Header("Pause Buttons")]
    public UIButton Button_Pause;
    public UIButton Button_Resume_FromPause;
    public UIButton Button_Resume_FromTutorial;

    [Header("Options in Pause")]
    public UIStateToggleBtn ToggleButton_Joystick;
    public UIStateToggleBtn ToggleButton_ControlsVisible;
    public UIStateToggleBtn ToggleButton_Effects;
    public UIStateToggleBtn ToggleButton_Sound;

    /// <summary>
    /// There are two parallel button sets, E and C. Start copies one of them into the private
    /// Button_* fields and GunCursor based on DevicePrefs.OnFireTv, and every later method uses
    /// only those copies.
    /// </summary>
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

    [Header("Fading Object")]
    public GameObject FadeObj;

    public GameObject OutroPanel;

    public Camera GUICamera;
    GameObject SoundTrack;

    public AnimationClip AnimIntro;

    public AudioSource OutroSound;

    [HideInInspector]
    public static UISlider HealthMeter;

    [Header("References to HUD")]
    public GameObject GearGUI;
    public GameObject CoinGUI;
    public GameObject EnergyMeterGUI;
    public GameObject PlayerEnergy;
    public GameObject GunSmall;
    public GameObject GunLaser;
    public GameObject GunShotGun;
    public GameObject GunDbLaser;
    public GameObject GunBazooka;
    public SpriteText Text_Ammo;
    public Transform EndLevelDoor;
    public GameObject OutroScreen;
    public GameObject Timer;
    public GameObject EmergencyTimer;

    /// <summary>
    /// These are parallel arrays indexed 0 to 4 by MaxPlayerHealth minus 3. GetHealthBar reads both
    /// up to index 4, so each needs at least five entries.
    /// </summary>
    public GameObject[] HealthBars;
    public UISlider[] HealthBarsSliders; 

    /// <summary>
    /// Ownership flags for the laser, shotgun, double laser and bazooka, read once in Start. Only a
    /// value of exactly 1 enables the matching pause-menu button in SetGunButtons.
    /// </summary>
    private int HasWeapon1;
    private int HasWeapon2;
    private int HasWeapon3;
    private int HasWeapon4;

    /// <summary>
    /// Set by DeadRoboto. Once it is true, the Menu key in Update no longer toggles pause.
    /// </summary>
    private bool GameOver;

    private UIButton Button_BounceGun;
    private UIButton Button_Laser;
    private UIButton Button_Shotgun;
    private UIButton Button_DoubleLaser;
    private UIButton Button_Bazooka;
    private Transform GunCursor;

    [Header("Tutorial")]
    public TutorialPopUpScreen TutorialScreen;

    [HideInInspector]
    public static bool gamePaused;
    /// <summary>
    /// The button that the Pause input presses and releases. It swaps between Button_Pause,
    /// Button_Resume_FromPause and Button_Resume_FromTutorial, so one key pauses or resumes
    /// depending on state.
    /// </summary>
    private UIButton pauseButton;

    /// <summary>
    /// Reused for every simulated press; Update resets it before each use.
    /// </summary>
    private POINTER_INFO ptr;

    [Header("Gameover")]
    public AudioClip GameOverSoundTrack;

    GameObject Enemies;

    [HideInInspector]
    public static LevelController Manager;

    public virtual void Awake()
    {
        RenderTexture.active = ScreenTexture;
        GameOver = false;
        Manager = this;
        // Called in Awake so that the static HealthMeter is set before any Start method in the
        // scene runs.
        GetHealthBar();

        // The main camera is both the music source that FadeOut fades and the AudioSource that
        // DeadRoboto switches to the game-over clip.
        SoundTrack = Camera.main.gameObject;
        AudioListener.volume = 1f * PlayerPrefs.GetFloat("MusicVolume");

        GameObject tempEnemies = GameObject.Find("Enemies");
        if (tempEnemies)
            Enemies = tempEnemies;

        // The main camera needs a direct child named OutroScreen. Without it, Find returns null
        // and this line throws, so the frame rate below is never set.
        OutroScreen = Camera.main.transform.Find("OutroScreen").gameObject;

        Application.targetFrameRate=60;
    }

    public virtual IEnumerator Start()
    {
        
        // The analytics event is sent only when the integration manager exists, and it tags the
        // loaded scene name under LevelNumber.
        if (UnityAnalyticsIntegration.Manager != null)
        {
            
            Dictionary<string, object> CustomUAEvent = new Dictionary<string, object>();
            CustomUAEvent["LevelNumber"] = Application.loadedLevelName;

            UnityAnalytics.CustomEvent("Level", CustomUAEvent);
        }

        // Both keys get the scene name here. LoadShop later overwrites them, and PrevSceneName
        // then holds the display name instead.
        Globals.SetString("PrevScene", Application.loadedLevelName);
        Globals.SetString("PrevSceneName", Application.loadedLevelName);

        print("Set PrevSceneName: " + Globals.GetString("PrevSceneName", string.Empty));
        

        ptr = new POINTER_INFO();

        pauseButton = Button_Pause;

        // The button set is chosen here, so any method that uses Button_* or GunCursor before
        // Start runs would find them null.
        Button_BounceGun = (DevicePrefs.OnFireTv)?Button_BounceGunC:Button_BounceGunE;
        Button_Laser = (DevicePrefs.OnFireTv) ? Button_LaserC : Button_LaserE;
        Button_Shotgun = (DevicePrefs.OnFireTv) ? Button_ShotgunC : Button_ShotgunE;
        Button_DoubleLaser = (DevicePrefs.OnFireTv) ? Button_DoubleLaserC : Button_DoubleLaserE;
        Button_Bazooka = (DevicePrefs.OnFireTv) ? Button_BazookaC : Button_BazookaE;
        GunCursor = (DevicePrefs.OnFireTv)?GunCursorC:GunCursorE;

        OutroScreen.SetActive(false);
        PanelManager.BringIn("Intro Panel");

        // Missing keys read as 0, so a player with no saved flags owns none of these four guns.
        HasWeapon1 = PlayerPrefs.GetInt("Laser");
        HasWeapon2 = PlayerPrefs.GetInt("Shotgun");
        HasWeapon3 = PlayerPrefs.GetInt("DoubleLaser");
        HasWeapon4 = PlayerPrefs.GetInt("Bazooka");

        // Recording starts only when SkateShopController.EveryplayActive is set and the controller
        // exists and reports ready. ExitLevel stops it.
        if (SkateShopController.EveryplayActive && EveryPlayController.Manager && EveryPlayController.Manager.IsReady())
            EveryPlayController.Manager.Record();

        // WaitForSeconds counts scaled time, so pausing during the intro delays the switch to the
        // main panel.
        yield return new WaitForSeconds(AnimIntro.length);
        PanelManager.BringIn("Main Panel");
        
    }


    #region Screenshot

    [Header("Screen Shot")]
    public float ChanceOfScreenShot = 0.25f;
    public float MinTimeBetweenScreenShots = 10f;
    public RenderTexture ScreenTexture;
    public GameObject ScreenShotContainer;
    public Material ScreenShotMaterial;
    public GameObject ScreenShotFlash;
    public GameObject ShareScreenShotButton;
    public AudioSource Sound_Camera;

    Texture2D texture_ActionShot;

    
    /// <summary>
    /// Starts at negative infinity so that the first non-boss call always passes the cooldown test.
    /// </summary>
    float lastScreenShotTime = float.NegativeInfinity;
    /// <summary>
    /// Boss calls always snap a shot. Other calls need a random roll under ChanceOfScreenShot and
    /// more than MinTimeBetweenScreenShots since the last non-boss snap. With the defaults 0.25 and
    /// 10, a call at time 15 after a snap at time 8 fails even on a roll of 0.1, because only 7
    /// seconds have passed. Boss snaps do not update lastScreenShotTime.
    /// </summary>
    public virtual void TakeScreenShot(bool isBoss)
    {
        if (isBoss)
            StartCoroutine("SnapScreenShot");
        else
        {
            float rand = UnityEngine.Random.value;
            if (rand < ChanceOfScreenShot && (Time.time - lastScreenShotTime) > MinTimeBetweenScreenShots)
            {
                lastScreenShotTime = Time.time;
                StartCoroutine("SnapScreenShot");
            }
        }
    }

    public virtual IEnumerator SnapScreenShot()
    {
        // PAUSE FOR TIME SO NOT SCREENSHOT CHEATING
        yield return new WaitForSeconds(0.3f);

        Sound_Camera.Play();
        ShareScreenShotButton.SetActive(false);
        // The container is placed at the GUI camera's centre and scaled to fill its orthographic
        // view. With orthographicSize 5 on a 1920 by 1080 screen, the height is 10 and the width
        // about 17.78.
        Vector3 SSPos = GUICamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1f));
        float height = GUICamera.orthographicSize * 2f;
        float width = height * (UnityBuiltins.parseFloat(Screen.width) / Screen.height);
        ScreenShotContainer.transform.position = SSPos;
        ScreenShotContainer.transform.localScale = new Vector3(width, height, 1f);
        ScreenShotContainer.SetActive(true);
        // The final size is one eighth of full screen, reached by the ScaleTo at the end.
        float scaleSize = 0.125f;

        // The flash starts as 40 percent white and fades to zero in 0.2 seconds. iTween then calls
        // ScreenShotFlashComplete on this object by name, so that method's name must match the
        // string.
        ScreenShotFlash.renderer.enabled = true;
        ScreenShotFlash.renderer.material.color = new Color(1f, 1f, 1f, 0.4f);
        iTween.FadeTo(ScreenShotFlash, iTween.Hash("alpha", 0f, "time", 0.2f, "oncomplete", "ScreenShotFlashComplete", "oncompletetarget", this.gameObject));

        // FILE CRASHED IF CAPTURED IMAGE BEFORE RENDERER HAD TIME TO COMPLETE
        // THIS FIXED IT.
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();

        // ReadPixels copies from whichever RenderTexture is active, so this must point at
        // ScreenTexture just before the read.
        RenderTexture.active = ScreenTexture;

        // GET TEXTURE OF WHAT IS BEING SEEN AT END OF THE FRAME
        Destroy(texture_ActionShot);
        // The previous shot is destroyed first so only one capture texture exists at a time. The
        // new texture matches ScreenTexture's size and is RGB without mipmaps.
        texture_ActionShot = new Texture2D(ScreenTexture.width, ScreenTexture.height, TextureFormat.RGB24, false);
        texture_ActionShot.ReadPixels(new Rect(0, 0, ScreenTexture.width, ScreenTexture.height), 0, 0);
        texture_ActionShot.Apply();
        ScreenShotMaterial.mainTexture = texture_ActionShot;

        // Over one second the shot shrinks to an eighth and slides to viewport point (0.69, 0.95),
        // near the top right. When the scaling ends, ScreenShotScaleComplete shows the share
        // button again, so the button returns only after the new texture is in place.
        iTween.MoveTo(ScreenShotContainer, iTween.Hash("position", GUICamera.ViewportToWorldPoint(new Vector3(0.69f, 0.95f, 1f)), "time", 1f, "easetype", "easeOutExpo"));
        iTween.ScaleTo(ScreenShotContainer, iTween.Hash("scale", new Vector3(width * scaleSize, height * scaleSize, 1f), "time", 1f, "easetype", "easeOutExpo",
                                                        "oncomplete", "ScreenShotScaleComplete", "oncompletetarget", this.gameObject));
    }

    public virtual void ScreenShotFlashComplete()
    {
        ScreenShotFlash.renderer.enabled = false;
    }

    public virtual void ScreenShotScaleComplete()
    {
        ShareScreenShotButton.SetActive(true);
    }

    /// <summary>
    /// Pausing first freezes the level while the share sheet is open; the player comes back through
    /// the pause panel.
    /// </summary>
    public virtual void ShareActionShot()
    {
        Pause();
        ShowNativeShareIntent();
    }

    public virtual void ShowNativeShareIntent()
    {
        // Needs a texture from an earlier SnapScreenShot. FileMode.Create overwrites the same
        // ActionShot.jpg each time, and the path passed to the share call must match the file
        // written here.
        byte[] jpg = texture_ActionShot.EncodeToJPG();
        FileStream file = File.Open(Application.persistentDataPath + "/ActionShot.jpg", FileMode.Create);
        BinaryWriter writer = new BinaryWriter(file);
        writer.Write(jpg);
        file.Close();
        EtceteraAndroid.shareWithNativeShareIntent("Blasting through enemies on #Roboto", "Smashing Robots in #Roboto", "Share Roboto Screenshot", Application.persistentDataPath + "/ActionShot.jpg");
    }
    #endregion

    public virtual void Update()
    {
        

        // Once the player is dead, no input is handled at all, including pause and the back key.
        if (PlayerControl.PlayerDead)
            return;

        if (Input.GetKeyDown("i"))
        {
            Sound_Camera.Play();
        }



        // The Pause input becomes a press and a release on pauseButton, so that button's own
        // handlers run as if it were tapped. The QuitScreen check stops pausing behind the quit
        // prompt.
        if (Input.GetButtonDown("Pause") && !QuitScreen.activeSelf)
        {
            ptr.Reset(0);
            ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;

            pauseButton.OnInput(ref ptr);
        }
        else if (Input.GetButtonUp("Pause") && !QuitScreen.activeSelf)
        {
            ptr.Reset(0);
            ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;

            pauseButton.OnInput(ref ptr);

        }

        // The Menu key toggles pause directly rather than through pauseButton, and it is ignored
        // after game over.
        if (DevicePrefs.OnFireTv)
        {
            if (Input.GetKeyDown(KeyCode.Menu) && !GameOver)
            {
                if (gamePaused)
                    Resume();
                else
                    Pause();
            }
        }

        // While the quit prompt is open, Jump confirms quitting.
        if (Input.GetButtonDown("Jump") && QuitScreen.activeSelf)
            Quit();

        if (DevicePrefs.OnFireTv)
        {
            // The not-paused check keeps this from overlapping ConsoleController, which handles
            // Button1 itself while paused. Between them, Button1 closes the quit prompt in either
            // state.
            if (Input.GetButtonDown("Button1") && !gamePaused && QuitScreen.activeSelf)
            {
                Sound_BackButton.Play();
                CancelExit();
            }
        }
        else
        {
            // Escape and BackXbox open the quit prompt through ExitGame.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("BackXbox"))
            {
                ExitGame();
            }
        }

        if (DevicePrefs.OnFireTv && gamePaused)
            ConsoleController();
    }

    /// <summary>
    /// Freezes time without calling Pause, so the volume is not lowered and the pause panel and gun
    /// buttons are left alone. Pointing pauseButton at the tutorial's resume button lets the Pause
    /// input close the popup.
    /// </summary>
    public virtual void TutorialPopUp(string title, string dscrptn1, string dscrptn2, Material image)
    {
        PanelManager.BringIn("Tutorial Panel");
        TutorialScreen.Activate(title, dscrptn1, dscrptn2, image);
        gamePaused = true;
        Time.timeScale = 0f;
        pauseButton = Button_Resume_FromTutorial;
    }


    public virtual void DebugInput()
    {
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

        if (Input.GetKeyDown(KeyCode.Keypad3))
        {
            HealthMeterChange(0);
            LevelManager.player.SendMessage("UpdateHealthMeter", 100);
        }

        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            HealthMeterChange(1);
            LevelManager.player.SendMessage("UpdateHealthMeter", 100);
        }

        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            HealthMeterChange(2);
            LevelManager.player.SendMessage("UpdateHealthMeter", 100);
        }

        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            HealthMeterChange(3);
            LevelManager.player.SendMessage("UpdateHealthMeter", 100);
        }

        if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            HealthMeterChange(4);
            LevelManager.player.SendMessage("UpdateHealthMeter", 100);
        }

        
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Camera.main.gameObject.audio.mute = !Camera.main.gameObject.audio.mute;
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            PlayerPrefs.SetInt("hasRated", 1);
        }
    }



    /// <summary>
    /// Runs only while paused with OnFireTv set, mapping controller buttons onto the pause panel's
    /// actions. Button1 first closes an open quit prompt and leaves the level only when no prompt
    /// is open.
    /// </summary>
    public virtual void ConsoleController()
    {
        if (Input.GetButtonUp("Jump"))
        { 
            Resume();
        }
        if (Input.GetButtonDown("Fire1"))
        {
            Shop();
        }
        if (Input.GetButtonDown("Button1"))
        {
            if (QuitScreen.activeSelf)
            {
                Sound_BackButton.Play();
                CancelExit();
            }
            else
                ExitLevel();
        }
        if (Input.GetButtonDown("Button2"))
        {
            ReplayLevel();
        }
    }

   

    /// <summary>
    /// Acts only while the pause panel or its console variant is current. The values 1 to 4 enable
    /// the laser, shotgun, double laser and bazooka buttons, and other values do nothing. Ownership
    /// is not saved, so the next Pause's SetGunButtons resets the button from the HasWeapon flags.
    /// </summary>
    public virtual void UnlockGun(int gun)
    {
        if (PanelManager.CurrentPanel == null || PanelManager.CurrentPanel.name != "Pause Panel" && PanelManager.CurrentPanel.name != "Pause Panel Console")
        {
            return;
        }
        int obj = gun;
        if (obj == 1)
        {
            Button_Laser.controlIsEnabled = true;
        }
        else if (obj == 2)
        {
            Button_Shotgun.controlIsEnabled = true;
        }
        else if (obj == 3)
        {
            Button_DoubleLaser.controlIsEnabled = true;
        }
        else if (obj == 4)
        {
            Button_Bazooka.controlIsEnabled = true;
        }
    }

    /// <summary>
    /// Toggle states are the inverse of the saved values: a saved 0 shows state 1, and any other
    /// value shows state 0. The *Toggle methods write the inverse back, so state 1 stores 0.
    /// </summary>
    public virtual void SetOptionToggleButtons()
    {
        if (PlayerPrefs.GetInt("JoystickControls") == 0)
        {
            ToggleButton_Joystick.SetToggleState(1);
        }
        else
        {
            ToggleButton_Joystick.SetToggleState(0);
        }
        if (PlayerPrefs.GetInt("ControlsVisible") == 0)
        {
            ToggleButton_ControlsVisible.SetToggleState(1);
        }
        else
        {
            ToggleButton_ControlsVisible.SetToggleState(0);
        }
        if (PlayerPrefs.GetFloat("FogOn") == 0)
        {
            ToggleButton_Effects.SetToggleState(1);
        }
        else
        {
            ToggleButton_Effects.SetToggleState(0);
        }
        if (PlayerPrefs.GetFloat("MusicVolume") == 0)
        {
            ToggleButton_Sound.SetToggleState(1);
        }
        else
        {
            ToggleButton_Sound.SetToggleState(0);
        }
    }

    /// <summary>
    /// A missing CurrentGun reads as 0, the bounce gun. Values outside 0 to 4 leave the cursor
    /// where it was.
    /// </summary>
    public virtual void SetCurrentGun()
    {

        int currentGun = PlayerPrefs.GetInt("CurrentGun");
        int num = currentGun;
        if (num == 0)
        {
            GunCursor.position = Button_BounceGun.transform.position;
            return;
        }
        if (num == 1)
        {
            GunCursor.position = Button_Laser.transform.position;
            return;
        }
        if (num == 2)
        {
            GunCursor.position = Button_Shotgun.transform.position;
            return;
        }
        if (num == 3)
        {
            GunCursor.position = Button_DoubleLaser.transform.position;
            return;
        }
        if (num == 4)
        {
            GunCursor.position = Button_Bazooka.transform.position;
            return;
        }


    }

    /// <summary>
    /// Uses the same index mapping as SetCurrentGun and returns null for values outside 0 to 4,
    /// which Pause then hands to the console panel.
    /// </summary>
    public virtual UIButton GetCurrentGunButton()
    {
        int currentGun = PlayerPrefs.GetInt("CurrentGun");
        int num = currentGun;
        if (num == 0)
        {
            return Button_BounceGun;
        }
        if (num == 1)
        {
            return Button_Laser;
        }
        if (num == 2)
        {
            return Button_Shotgun;
        }
        if (num == 3)
        {
            return Button_DoubleLaser;
        }
        if (num != 4)
        {
            return null;
        }
        else
        {
            return Button_Bazooka;
        }
    }

    /// <summary>
    /// The bounce gun button is never disabled here. The HasWeapon values come from Start, so
    /// changes to the saved flags made after Start are not seen.
    /// </summary>
    public virtual void SetGunButtons()
    {
        Button_Laser.controlIsEnabled = (HasWeapon1 == 1);
        Button_Shotgun.controlIsEnabled = (HasWeapon2 == 1);
        Button_DoubleLaser.controlIsEnabled = (HasWeapon3 == 1);
        Button_Bazooka.controlIsEnabled = (HasWeapon4 == 1);

    }

    /// <summary>
    /// With OnFireTv set, the console pause panel gets the current gun's button as
    /// XBoxButtonStartButton before it is brought in. That panel must be a direct child of
    /// PanelManager and carry a UIPanelBase, or this step throws.
    /// </summary>
    public virtual void Pause()
    {
        gamePaused = true;
        Time.timeScale = 0f;
        if (DevicePrefs.OnFireTv)
        {
            Transform obj = PanelManager.transform.Find("Pause Panel Console");
            UIPanelBase component = (UIPanelBase)obj.gameObject.GetComponent(typeof(UIPanelBase));
            component.XBoxButtonStartButton = GetCurrentGunButton();
            PanelManager.BringIn("Pause Panel Console");
        }
        else
        {
            PanelManager.BringIn("Pause Panel");
            SetCurrentGun();
        }
        SetOptionToggleButtons();
        SetGunButtons();
        // From now on the Pause input drives the resume button, so pressing it again resumes.
        pauseButton = Button_Resume_FromPause;
        // While paused, the volume is cut to 20% of the saved music volume. Resume restores it to
        // 100% of that value, and so does CancelExit unless the game is still paused.
        AudioListener.volume = 0.2f * PlayerPrefs.GetFloat("MusicVolume");
    }

    public virtual void Resume()
    {
        gamePaused = false;
        Time.timeScale = 1f;
        PanelManager.BringIn("Main Panel");
        pauseButton = Button_Pause;
        AudioListener.volume = 1f * PlayerPrefs.GetFloat("MusicVolume");
    }

    /// <summary>
    /// timeScale goes back to 1 before Invoke because Invoke runs on scaled time and would never
    /// fire while paused. The reload comes one second after the half-second fade starts.
    /// </summary>
    public virtual void ReplayLevel()
    {
        gamePaused = false;
        Time.timeScale = 1f;
        PlayerControl.Halfway = false;
        PlayerPrefs.SetInt("BonusModifier", 0);
        PlayerPrefs.Save();
        // Each replay, exit or shop trip counts as one more attempt. A missing TotalAttempts
        // starts from 0, so the first trip stores 1.
        int num = PlayerPrefs.GetInt("TotalAttempts");
        num++;
        PlayerPrefs.SetInt("TotalAttempts", num);
        FadeOut();
        Invoke("LoadSameLevel", 1f);
    }

    /// <summary>
    /// Alpha is set to 0 before the object is activated so the overlay fades in from clear. Over
    /// 0.5 seconds, the main camera's music fades to silence and the overlay becomes fully opaque.
    /// </summary>
    public virtual void FadeOut()
    {
        int num = 0;
        Color color = FadeObj.renderer.material.color;
        color.a = num;
        FadeObj.renderer.material.color = color;
        FadeObj.SetActive(true);
        iTween.AudioTo(SoundTrack, 0, 1f, 0.5f);
        iTween.FadeTo(FadeObj, 1f, 0.5f);
    }

    /// <summary>
    /// Stops any running recording before leaving. LevelSelectController.FromLevel is set to true,
    /// and LoadMap runs 0.5 seconds later, as the fade ends.
    /// </summary>
    public virtual void ExitLevel()
    {
        gamePaused = false;
        Time.timeScale = 1f;

        // If recording stop.
        if (EveryPlayController.Manager && EveryPlayController.Manager.IsRecording())
            EveryPlayController.Manager.Stop();

        PlayerControl.Halfway = false;
        LevelSelectController.FromLevel = true;
        int num = PlayerPrefs.GetInt("TotalAttempts");
        num++;
        PlayerPrefs.SetInt("TotalAttempts", num);
        PlayerPrefs.SetInt("BonusModifier", 0);
        PlayerPrefs.Save();
        FadeOut();
        Invoke("LoadMap", 0.5f);
    }

    /// <summary>
    /// Does the same bookkeeping as ExitLevel, without stopping the recording or setting FromLevel.
    /// LoadShop runs when the fade ends.
    /// </summary>
    public virtual void Shop()
    {
        gamePaused = false;
        Time.timeScale = 1f;
        PlayerControl.Halfway = false;
        int num = PlayerPrefs.GetInt("TotalAttempts");
        num++;
        PlayerPrefs.SetInt("TotalAttempts", num);
        PlayerPrefs.SetInt("BonusModifier", 0);
        PlayerPrefs.Save();
        FadeOut();
        Invoke("LoadShop", 0.5f);
    }

    public virtual void LoadSameLevel()
    {
        Application.LoadLevel("LevelSplash");
    }

    /// <summary>
    /// Worlds 0 to 3 pick a display name; other values keep the previous LevelToLoadName. The
    /// queued scene name is built from the number, so world 2 gives LevelSelect_W2, and LevelSplash
    /// is loaded first.
    /// </summary>
    public virtual void LoadMap()
    {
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
      
        Time.timeScale = 1f;
        LevelLoadDoor.currentLevel = "LevelSelect_W" + Globals.WorldMap;
        Globals.SetString("QueuedScene", LevelLoadDoor.currentLevel);
        gamePaused = false;
        Application.LoadLevel("LevelSplash");
    }

    /// <summary>
    /// The current scene and its display name are stored as both previous and queued before
    /// LevelToLoadName is overwritten with SKATE SHOP. Reversing that order would store the shop
    /// name instead.
    /// </summary>
    public virtual void LoadShop()
    {
        Globals.SetString("PrevScene", Application.loadedLevelName);
        Globals.SetString("PrevSceneName", LevelLoadDoor.LevelToLoadName);

        Globals.SetString("QueuedScene", Application.loadedLevelName);
        Globals.SetString("QueuedSceneName", LevelLoadDoor.LevelToLoadName);
        LevelLoadDoor.LevelToLoadName = "SKATE SHOP";
        LevelLoadDoor.currentLevel = "SKATE SHOP";
        Application.LoadLevel("SKATE SHOP");
    }

    /// <summary>
    /// Each gun select moves the cursor, saves the index 0 to 4 that SetCurrentGun and
    /// GetCurrentGunButton read, sets PlayerControl.CurrentGun and sends ChangeGun to the player.
    /// The four methods below do the same with their own index.
    /// </summary>
    public virtual void GunSelect_BounceGun()
    {
        GunCursor.position = Button_BounceGun.transform.position;
        PlayerPrefs.SetInt("CurrentGun", 0);
        PlayerControl.CurrentGun = 0;
        LevelManager.player.SendMessage("ChangeGun");
    }

    public virtual void GunSelect_Laser()
    {
        GunCursor.position = Button_Laser.transform.position;
        PlayerPrefs.SetInt("CurrentGun", 1);
        PlayerControl.CurrentGun = 1;
        LevelManager.player.SendMessage("ChangeGun");
    }

    public virtual void GunSelect_Shotgun()
    {
        GunCursor.position = Button_Shotgun.transform.position;
        PlayerPrefs.SetInt("CurrentGun", 2);
        PlayerControl.CurrentGun = 2;
        LevelManager.player.SendMessage("ChangeGun");
    }

    public virtual void GunSelect_DoubleLaser()
    {
        GunCursor.position = Button_DoubleLaser.transform.position;
        PlayerPrefs.SetInt("CurrentGun", 3);
        PlayerControl.CurrentGun = 3;
        LevelManager.player.SendMessage("ChangeGun");
    }

    public virtual void GunSelect_Bazooka()
    {
        GunCursor.position = Button_Bazooka.transform.position;
        PlayerPrefs.SetInt("CurrentGun", 4);
        PlayerControl.CurrentGun = 4;
        LevelManager.player.SendMessage("ChangeGun");
    }

    

    /// <summary>
    /// State 1 saves 0 and state 0 saves 1, the inverse of SetOptionToggleButtons. Any other state
    /// saves nothing but still calls Save.
    /// </summary>
    public virtual void JoystickToggle()
    {
        if (ToggleButton_Joystick.StateNum == 1)
        {
            PlayerPrefs.SetInt("JoystickControls", 0);
        }
        if (ToggleButton_Joystick.StateNum == 0)
        {
            PlayerPrefs.SetInt("JoystickControls", 1);
        }
        PlayerPrefs.Save();
    }

    public virtual void ControlsVisibleToggle()
    {
        if (ToggleButton_ControlsVisible.StateNum == 1)
        {
            PlayerPrefs.SetInt("ControlsVisible", 0);
        }
        if (ToggleButton_ControlsVisible.StateNum == 0)
        {
            PlayerPrefs.SetInt("ControlsVisible", 1);
        }
        PlayerPrefs.Save();
    }

    public virtual void EffectsToggle()
    {
        if (ToggleButton_Effects.StateNum == 1)
        {
            PlayerPrefs.SetFloat("FogOn", 0f);
        }
        if (ToggleButton_Effects.StateNum == 0)
        {
            PlayerPrefs.SetFloat("FogOn", 1f);
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Both timers are stopped by message, so each timer object needs a StopTimer receiver, or
    /// SendMessage logs an error.
    /// </summary>
    public virtual void EndLevel()
    {
        OutroSound.Play();
        OutroScreen.SetActive(true);
        Timer.SendMessage("StopTimer");
        EmergencyTimer.SendMessage("StopTimer");
    }

    public virtual void TimerUp()
    {
        LevelManager.player.SendMessage("ExplodePlayer");
    }

    /// <summary>
    /// Sound acts as a mute switch that stores 0 or 1 as MusicVolume. The listener gets the same 20
    /// percent factor that Pause applies.
    /// </summary>
    public virtual void SoundToggle()
    {
        if (ToggleButton_Sound.StateNum == 1)
        {
            PlayerPrefs.SetFloat("MusicVolume", 0f);
        }
        if (ToggleButton_Sound.StateNum == 0)
        {
            PlayerPrefs.SetFloat("MusicVolume", 1f);
        }
        AudioListener.volume = 0.2f * PlayerPrefs.GetFloat("MusicVolume");
        PlayerPrefs.Save();
    }

    /// <summary>
    /// MaxPlayerHealth values 3 to 7 show exactly one of the five bars, at index health minus 3,
    /// and point the static HealthMeter at its slider; for example, 5 shows HealthBars[2]. Other
    /// values, including a missing key read as 0, change nothing, so HealthMeter keeps its earlier
    /// value.
    /// </summary>
    public virtual void GetHealthBar()
    {
        int taggedPlayerhealth = PlayerPrefs.GetInt("MaxPlayerHealth");
        if (taggedPlayerhealth == 3)
        {
            HealthBars[0].SetActive(true);
            HealthBars[1].SetActive(false);
            HealthBars[2].SetActive(false);
            HealthBars[3].SetActive(false);
            HealthBars[4].SetActive(false);
            HealthMeter = HealthBarsSliders[0];
        }
        else if (taggedPlayerhealth == 4)
        {
            HealthBars[0].SetActive(false);
            HealthBars[1].SetActive(true);
            HealthBars[2].SetActive(false);
            HealthBars[3].SetActive(false);
            HealthBars[4].SetActive(false);
            HealthMeter = HealthBarsSliders[1];
        }
        else if (taggedPlayerhealth == 5)
        {
            HealthBars[0].SetActive(false);
            HealthBars[1].SetActive(false);
            HealthBars[2].SetActive(true);
            HealthBars[3].SetActive(false);
            HealthBars[4].SetActive(false);
            HealthMeter = HealthBarsSliders[2];
            print(HealthMeter);
        }
        else if (taggedPlayerhealth == 6)
        {
            HealthBars[0].SetActive(false);
            HealthBars[1].SetActive(false);
            HealthBars[2].SetActive(false);
            HealthBars[3].SetActive(true);
            HealthBars[4].SetActive(false);
            HealthMeter = HealthBarsSliders[3];
        }
        else if (taggedPlayerhealth == 7)
        {
            HealthBars[0].SetActive(false);
            HealthBars[1].SetActive(false);
            HealthBars[2].SetActive(false);
            HealthBars[3].SetActive(false);
            HealthBars[4].SetActive(true);
            HealthMeter = HealthBarsSliders[4];
        }
    }

    /// <summary>
    /// The inverse mapping: bar 0 to 4 stores max health 3 to 7, then GetHealthBar redraws. The
    /// value is not flushed with Save here. Other bar numbers store nothing but still trigger the
    /// redraw.
    /// </summary>
    public virtual void HealthMeterChange(int bar)
    {
        int num = bar;
        if (num == 0)
        {
            PlayerPrefs.SetInt("MaxPlayerHealth", 3);
        }
        else if (num == 1)
        {
            PlayerPrefs.SetInt("MaxPlayerHealth", 4);
        }
        else if (num == 2)
        {
            PlayerPrefs.SetInt("MaxPlayerHealth", 5);
        }
        else if (num == 3)
        {
            PlayerPrefs.SetInt("MaxPlayerHealth", 6);
        }
        else if (num == 4)
        {
            PlayerPrefs.SetInt("MaxPlayerHealth", 7);
        }

        GetHealthBar();
    }

    /// <summary>
    /// Freezes time and lowers the volume but leaves gamePaused alone, which is how CancelExit
    /// decides between resuming play and returning to the paused state.
    /// </summary>
    public virtual void ExitGame()
    {
        Time.timeScale = 0f;
        QuitScreen.SetActive(true);
        AudioListener.volume = 0.2f * PlayerPrefs.GetFloat("MusicVolume");
    }

    public virtual void CancelExit()
    {
        // If the game was paused underneath the prompt, timeScale stays at 0, so closing the
        // prompt goes back to a frozen pause screen.
        if (!gamePaused)
            Time.timeScale = 1f;
        QuitScreen.SetActive(false);
        Sound_BackButton.Play();
        AudioListener.volume = (gamePaused ? 0.2f : 1f) * PlayerPrefs.GetFloat("MusicVolume");
    }

    /// <summary>
    /// BonusModifier is reset and flushed before quitting, as the level exits also do.
    /// </summary>
    public virtual void Quit()
    {
        print("QUIT GAME");
        PlayerPrefs.SetInt("BonusModifier", 0);
        PlayerPrefs.Save();
        Application.Quit();
    }

    public virtual void OnApplicationFocus(bool focusStatus)
    {
        // Losing focus always freezes time and audio. On regaining focus, time resumes only if the
        // player had not paused and the quit prompt is closed, so either stays frozen.
        if (!focusStatus)
        {
            Time.timeScale = 0f;
            AudioListener.pause = true;
            return;
        }
        if (!gamePaused && !QuitScreen.activeSelf)
        {
            Time.timeScale = 1f;
        }
        AudioListener.pause = false;
    }

    public virtual void DeadRoboto()
    {
        // Enemies is looked up in Awake and may be missing, hence the check. Setting GameOver
        // below stops the Menu key from toggling pause over the game-over panel.
        if (Enemies)
            Enemies.SetActive(false);
        ((AudioSource)Camera.main.gameObject.GetComponent(typeof(AudioSource))).clip = GameOverSoundTrack;
        ((AudioSource)Camera.main.gameObject.GetComponent(typeof(AudioSource))).Play();
        GameOver = true;
        PanelManager.BringIn("Game Over Panel");
    }
}
