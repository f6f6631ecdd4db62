/*
 * Runs the end-of-level chance box: Start resets stored health, closes any running recording and
 * hides both exit buttons, and Roll starts the box cycling textures with a looping sound. Update
 * swaps the texture every Speed seconds and, after Howlong seconds of rolling, calls RandomBonus
 * once. RandomBonus draws one of six outcomes and applies it through PlayerPrefs or the static
 * PlayerControl.RetryBonusModifier. It then shows the exits and may open a review prompt, after
 * which ToMap or ReplayLevel queue the next scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

[System.Serializable]
public class ChanceBoxController : MonoBehaviour
{
	/* Bonus Objects
	0 - Ammo
	1 - Retry
	2 - Coins
	3 - Temp Inventory
	4 - Magnet
	5 - Double Coin
	*/
	public GameObject EveryplayShareButton;
	public GameObject MapButton;
	public GameObject RetryButton;
	/// <summary>
	/// Indexed by the bonus numbers listed above; RandomBonus activates entries 0 to 5, so the
	/// array needs at least six objects.
	/// </summary>
	public GameObject[] ListOfBonuses;
	public GameObject VisualObject;
	public SpriteText CoinText;
	public SpriteText DesciptionText;
	public ParticleEmitter OpenEffect;
	
	public float Speed = 0.75f;
	/// <summary>
	/// Total rolling time in seconds before the bonus is revealed; Timer counts up to it.
	/// </summary>
	private float Howlong = 1.0f;
	public Texture2D[] TextureArray;
	/// <summary>
	/// Starts false and nothing here sets it, so Update steps through TextureArray in order.
	/// </summary>
	private bool Randomize = false;
	private bool Rolling = false;
	public int Coins = 25;
	
	public AudioClip[] ChanceSounds;
	
	private float nextImageTime;
	private float Timer;
	private int index;
	private int oldIndex;
	private int ListItem;
	private int currentMaxAmmo;
	private bool Done = false;
	
	[Header("Review Prompt")]
	public GameObject ReviewPrompt;
	
	
	public void Awake()
	{
		AdMobController.PrepareNewAd();
	}
	
	public void Start() 
	{
		nextImageTime = 0.0f;
		index = Random.Range(0, TextureArray.Length-1);
		
		PlayerPrefs.SetInt("PlayerHealth", 3);
		PlayerPrefs.Save();
		
		EveryPlayController manager = EveryPlayController.Manager;
		// A running recording is tagged with the level and a score of 0, then stopped, and the
		// share button stays visible; otherwise the button is hidden.
		if(manager && manager.IsRecording())
		{
			Dictionary<string, object> metadata = new Dictionary<string, object>();
			// Drops the first five characters of currentLevel, so the name must be at least five
			// characters long or Substring throws.
			metadata["LevelName"] = "LEVEL " + LevelLoadDoor.currentLevel.Substring(5);
			metadata["Score"] = 0;
			
			manager.SetMetadata(metadata);
			manager.Stop();
		}else
		{
			EveryplayShareButton.SetActive(false);
		}
		
		// Both exits stay hidden until RandomBonus shows them, though the Jump and Button1 inputs
		// in ConsoleController work from the first frame.
		MapButton.SetActive(false);
		RetryButton.SetActive(false);
		Done = false;
	}
	
	public void Update()
	{
		if(Rolling)
		{
			if(Time.time>nextImageTime)
	    	{
	    		nextImageTime = Time.time + Speed;
	    		if(Randomize)
	    		{
	    			index = Random.Range(0, TextureArray.Length-1);
	    		}else
	    		{
	    			index++;
	    			if(index > TextureArray.Length-1)
	    				index = 0;
	    		}
	    		
	    		// If the new index repeats the last shown one it steps once more with the same
	    		// wrap, so two swaps in a row differ when there are at least two textures.
	    		if(index == oldIndex)
	    		{
					index++;
					if(index > TextureArray.Length-1)
	    				index = 0;
	    		}

				// Only the second material slot changes, so VisualObject's renderer needs at least
				// two materials.
				VisualObject.GetComponent<Renderer>().materials[1].mainTexture = TextureArray[index];
    			oldIndex = index;
	    	}
	    	
	    	// Timer advances only while rolling and is never reset here, so the box rolls for
	    	// Howlong seconds in total.
	    	Timer += Time.deltaTime;
	    	if(Timer>= Howlong)
	    	{
	    		if(!Done)
	    		{
		    		Rolling = false;
		    		Done = true;
		    		
		    		OpenEffect.Emit(20);
		    		OpenEffect.gameObject.transform.parent = null;
		    		
		    		RandomBonus();
	    		}
	    	}
	   	}
	   	
	   	ConsoleController();
	}
    
	
	public void Roll()
	{
		GetComponent<UIButton>().controlIsEnabled = false;
		Rolling = true;
		VisualObject.GetComponent<Animation>().Play("BlockHit");
		VisualObject.GetComponent<Animation>().PlayQueued("Rolling");
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().clip = ChanceSounds[0];
		GetComponent<AudioSource>().Play();
		print("Start Box Sound");
		print(GetComponent<AudioSource>().isPlaying);

	}
	
	public void RandomBonus()
	{
		GetComponent<AudioSource>().loop = false;
		GetComponent<AudioSource>().PlayOneShot(ChanceSounds[1]);
		print("Play Box Sound");
		
		VisualObject.GetComponent<Animation>().Play("BlockHit");
		VisualObject.SetActive(false);
		
		// NewRand lies in 0 to 60 inclusive and the thresholds cut it into six bands of width 10;
		// for example 34.2 fails the first three tests and lands in the invincibility band.
		float NewRand = Random.Range(0f, 60f);
		float Odds0 = 10;
		float Odds1 = 20;
		float Odds2 = 30;
		float Odds3 = 40;
		float Odds4 = 50;
		float Odds5 = 60;
		
		if(NewRand <= Odds0)
		{
			/* Bonus Objects
			0 - Ammo
			1 - Retry
			2 - Coins
			3 - Temp Inventory
			4 - Magnet
			5 - Double Coin
			*/
			int CurWep = PlayerPrefs.GetInt("CurrentGun");
    		// Only the equipped weapon is refilled from its stored maximum; a CurrentGun value
    		// matching none of these changes no ammo.
    		if(CurWep == (int)Wep.Default)
    			PlayerPrefs.SetInt("GunAmmo", PlayerPrefs.GetInt("GunMaxAmmo"));
    		if(CurWep == (int)Wep.Laser)
    			PlayerPrefs.SetInt("LaserAmmo", PlayerPrefs.GetInt("LaserMaxAmmo"));
    		if(CurWep == (int)Wep.Shotgun)
    			PlayerPrefs.SetInt("ShotgunAmmo", PlayerPrefs.GetInt("ShotgunMaxAmmo"));
    		if(CurWep == (int)Wep.DoubleLaser)
    			PlayerPrefs.SetInt("DoubleLaserAmmo", PlayerPrefs.GetInt("DoubleLaserMaxAmmo"));
    		if(CurWep == (int)Wep.Bazooka)
    			PlayerPrefs.SetInt("BazookaAmmo", PlayerPrefs.GetInt("BazookaMaxAmmo"));
    			
			ListOfBonuses[0].SetActive(true);
			PlayerPrefs.SetInt("BonusModifier", 0);
			
			DesciptionText.Text = "YAY FREE AMMO FILL UP!!";
			
		}else 
		if(NewRand <= Odds1)
		{
			/* Bonus Objects
			0 - Ammo
			1 - Retry
			2 - Coins
			3 - Temp Inventory
			4 - Magnet
			5 - Double Coin
			*/
			PlayerControl.RetryBonusModifier = 1;
			// Modifiers 1 to 4 act only if the player retries: ToMap clears the value and
			// ReplayLevel leaves it set.
			ListOfBonuses[1].SetActive(true);
			DesciptionText.Text = "RETRY TO GET UNLIMITED AMMO ON YOUR NEXT TURN!";
			
		}else 
		if(NewRand <= Odds2)
		{
			/* Bonus Objects
			0 - Ammo
			1 - Retry
			2 - Coins
			3 - Temp Inventory
			4 - Magnet
			5 - Double Coin
			*/
			PlayerControl.RetryBonusModifier = 0;
			CoinText.Text = Coins.ToString();
			
			PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") + Coins);
			ListOfBonuses[2].SetActive(true);
			DesciptionText.Text = "YAY FREE COINS!!!";
			
		}else 
		if(NewRand <= Odds3)
		{
			/* Bonus Objects
			0 - Ammo
			1 - Retry
			2 - Coins
			3 - Temp Inventory
			4 - Magnet
			5 - Double Coin
			*/
			PlayerControl.RetryBonusModifier = 2;
			ListOfBonuses[3].SetActive(true);
			DesciptionText.Text = "RETRY TO BE INVINCIBLE ON YOUR NEXT TURN!";
		
		}else 
		if(NewRand <= Odds4)
		{
			/* Bonus Objects
			0 - Ammo
			1 - Retry
			2 - Coins
			3 - Temp Inventory
			4 - Magnet
			5 - Double Coin
			*/
			if (PlayerPrefs.GetInt("hasPermanentMagnet") == 1)
			{
                // Owners of the permanent magnet get the coin reward instead, as in the coins
                // band; the double-coin band below does the same.
                PlayerControl.RetryBonusModifier = 0;
                CoinText.Text = Coins.ToString();

                PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") + Coins);
                ListOfBonuses[2].SetActive(true);
                DesciptionText.Text = "YAY FREE COINS!!!";
            }else
            {
			    PlayerControl.RetryBonusModifier = 3;
			    ListOfBonuses[4].SetActive(true);
			    DesciptionText.Text = "RETRY TO HAVE THE MAGNET ON YOUR NEXT TURN!";
            }
			
		}else
		if(NewRand <= Odds5)
		{
			/* Bonus Objects
			0 - Ammo
			1 - Retry
			2 - Coins
			3 - Temp Inventory
			4 - Magnet
			5 - Double Coin
			*/
			if (PlayerPrefs.GetInt("hasPermanentDoubleCoins") == 1)
			{
                PlayerControl.RetryBonusModifier = 0;
                CoinText.Text = Coins.ToString();

                PlayerPrefs.SetInt("PlayerCoins", PlayerPrefs.GetInt("PlayerCoins") + Coins);
                ListOfBonuses[2].SetActive(true);
                DesciptionText.Text = "YAY FREE COINS!!!";
            }else
            {
                PlayerControl.RetryBonusModifier = 4;
                ListOfBonuses[5].SetActive(true);
                DesciptionText.Text = "RETRY TO GET DOUBLE COINS ON YOUR NEXT TURN!";
            }

        }
		
		MapButton.SetActive(true);
		RetryButton.SetActive(true);
		
		PlayerPrefs.Save();
		
				// Ask if the player would like to rate the game
		if (IsTimeToAskForReview())
			ReviewPrompt.SetActive(true);
	}
    
    //Rate prompt functionality
	public bool IsTimeToAskForReview()
	{
		if(PlayerPrefs.GetInt("hasRated") == 1)
			return false;
		
		// The first call only stores the current time, so the earliest prompt comes more than two
		// days later.
		if(!PlayerPrefs.HasKey("LastReviewPrompt"))
		{
			// First deploy
			PlayerPrefs.SetString("LastReviewPrompt", System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
			return false;
		}
		
		// The time is saved and read back in one format, whatever the device's language.
		System.DateTime lastPrompt = System.DateTime.Parse(PlayerPrefs.GetString("LastReviewPrompt"), CultureInfo.InvariantCulture);
		System.TimeSpan span = System.DateTime.Now - lastPrompt;
		// For example a stamp three days old passes, moves to now and shows the prompt; the next
		// needs two more days.
		if(span.TotalDays>2f)
		{
			PlayerPrefs.SetString("LastReviewPrompt", System.DateTime.Now.ToString(CultureInfo.InvariantCulture));
			return true;
		}
		
		return false;
	}
    
    public void Rate()
    {
    	PlayerPrefs.SetInt("hasRated", 1);
    	EtceteraAndroid.openReviewPageInPlayStore(DevicePrefs.OnFireTv);
    	ReviewPrompt.SetActive(false);
    }
    
    public void SendFeedback()
    {
    	EtceteraAndroid.showEmailComposer("support@studio.example", "Feedback for Roboto on Android", string.Empty, false);
    	ReviewPrompt.SetActive(false);
    }
    
    public void NotNow()
    {
    	ReviewPrompt.SetActive(false);
    }
    
    public void ConsoleController()
    {
		if(Input.GetButtonDown("Jump"))
		{
			ReplayLevel();
		}
		
		if(Input.GetButtonDown("Button1"))
		{
			ToMap();
		}
	}
    
	/* Controller Functions */
    
    public void ToMap()
    {
		int world = Globals.WorldMap;
		
		// Leaving for the map discards any pending retry bonus.
		TurnBonusesOff();
		
		// Worlds 0 to 3 pick the display name; any other value leaves LevelToLoadName as it was.
		switch(world)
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
		
		LevelLoadDoor.currentLevel = "LevelSelect_W" + world;
		LevelSelectController.FromLevel = true;
		
		// The target is queued in Globals and an intermediate scene loads first, LevelSplash when
		// the OnFireTv flag is set and the AdMob scene otherwise.
		Globals.SetString("QueuedScene", LevelLoadDoor.currentLevel);
		Globals.SetString("QueuedSceneName", LevelLoadDoor.LevelToLoadName);
		if(DevicePrefs.OnFireTv)
			Application.LoadLevel("LevelSplash");
		else
			Application.LoadLevel("AdMob");
	}
	
	public void ReplayLevel()
	{
		// Queues PrevScene, or LevelSelect_W0 when none is stored, and passes through the SKATE
		// SHOP scene first.
		Globals.SetString("QueuedScene", Globals.GetString("PrevScene", "LevelSelect_W0"));
		Application.LoadLevel("SKATE SHOP");
	}
	
	public void PlayReplay()
	{
		EveryPlayController manager = EveryPlayController.Manager;
		
		if(manager)
		{
			manager.Show();
		}
	}
	
	public void TurnBonusesOff()
	{
		PlayerControl.RetryBonusModifier = 0;
	}
}
