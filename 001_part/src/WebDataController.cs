using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public class WebDataController : MonoBehaviour
{

	[Header("General Web Info")]
	public string FileLocation = "http://files.example/Roboto/"; // File Server Location
	private string VersionKeyFile = "roboto_getCurrentVersionKey_LIVE.php"; // Name of the version key file
	[Header("Main Scene")]
	public string NextSceneLevel = "TitleMenu";

	[Header("Static Web Info")] 
	public StaticWebInfo[] Items;

	[Header("UI References")]

	public GameObject LoadingScreen; // Loading window object
	public GameObject FailureNotification; // Failure window object.
	public SpriteText Text_FailureMsg; // Failure text to change when failure window is displayed
	
	public bool ShowOnScreenDebugLog; // Show a debug log on the screen for android testing
	public SpriteText Text_OnScreenDebug; // Text to ouput onscreen debug info

	public bool DoNotContinue;

	[Header("Download Attempts")]
	public int NumberOfDownloadAttempts = 3;

	[Header("Timeout")]
	public float LengthUntilTimeOut = 10.0f; // Notify the user after this # of seconds waiting for a response.

	[Header("Debug")]
	public bool ShowDebugLog = true; // Log or not log information to the log (debug purposes)




	// Local Variables
	private int localVersionKey;
	private int onlineVersionKey;

	private bool versionKeyDownloadedSuccessfully;
	private bool dataDownloadedSuccessfully;
	private bool staticDataDownloadedSuccessfully;
	private bool parsedDataSuccessfully;
	private bool parsedStaticDataSuccessfully;
	private bool localDataLoadedSuccessfully;

	private WebData WD;

	private bool errorAlreadyBeingDisplayed;
	
	
	//
	// PARSES THE SERVER DATA AND PLACES IT INTO THE APPROPRIATE ITEMS
	// STORED STATICALLY IN A GLOBAL FOR ACCESS FROM ANY SCENE, CLASS, OR SO ON
	//
	private void ParseLoadedData()
	{
		// Starts true and is cleared only by the catch, so callers read it after this returns.
		parsedDataSuccessfully = true;
		try
		{
			// Parse Weapons
			string dataString = WD.data[0].dataString;
			string[] data = dataString.Split('\n');
			string[] subdata;
			// Each table must end with '\n'. For example, "w1|a|b|5\n" splits into ["w1|a|b|5",
			// ""], so this loop runs once. Without the trailing newline, the last real row is
			// skipped.
			for (int i = 0; i < data.Length - 1; i++) // last entry is empty due to format file
			{
				subdata = data[i].Split ('|');
				// Weapons, gizmos, ammo, upgrades and coins all write into the one Globals.Items
				// dictionary by key. A key repeated in a later table overwrites the earlier entry.
				Globals.Items[subdata[0]] = new WeaponInfo(subdata[1], subdata[2], int.Parse(subdata[3]));
			}


			// Parse Gizmos
			dataString = WD.data[1].dataString;
			data = dataString.Split('\n');
			for (int i = 0; i < data.Length - 1; i++) // last entry is empty due to format file
			{
				subdata = data[i].Split ('|');
				// Rows are key|text|text|int|int|int|float.
				Globals.Items[subdata[0]] = new GizmoInfo(subdata[1], subdata[2], int.Parse(subdata[3]), int.Parse(subdata[4]), int.Parse(subdata[5]), float.Parse(subdata[6], CultureInfo.InvariantCulture));
			}

			// Parse Ammo
			dataString = WD.data[2].dataString;
			data = dataString.Split('\n');
			for (int i = 0; i < data.Length - 1; i++) // last entry is empty due to format file
			{
				subdata = data[i].Split ('|');
				Globals.Items[subdata[0]] = new AmmoInfo(subdata[1], subdata[2], int.Parse (subdata[3]));
			}

			// Parse Upgrades
			dataString = WD.data[3].dataString;
			data = dataString.Split('\n');
			for (int i = 0; i < data.Length - 1; i++) // last entry is empty due to format file
			{
				subdata = data[i].Split ('|');
				Globals.Items[subdata[0]] = new UpgradeInfo(subdata[1], subdata[2], int.Parse(subdata[3]), int.Parse(subdata[4]));
			}


			// Parse Coin Info
			dataString = WD.data[4].dataString;
			data = dataString.Split('\n');
			for (int i = 0; i < data.Length - 1; i++) // last entry is empty due to format file
			{
				subdata = data[i].Split ('|');
				Globals.Items[subdata[0]] = new CoinInfo(subdata[1], subdata[2], int.Parse (subdata[3]));
			}

			// Parse World Gold Gear Info
			dataString = WD.data[5].dataString;
			data = dataString.Split ('\n');
			for (int i = 0; i < data.Length-1; i++)
			{
				subdata = data[i].Split ('|');
				// Rows are key|int.
				Globals.WorldGoldGearRequirement[subdata[0]] = int.Parse (subdata[1]);
			}

			// Parse Droprate
			dataString = WD.data[6].dataString;
			data = dataString.Split ('\n');
			for (int i = 0; i < data.Length-1; i++)
			{
				subdata = data[i].Split ('|');
				// Rows are key|float.
				Globals.DropChance[subdata[0]] = float.Parse (subdata[1], CultureInfo.InvariantCulture);
			}
			
			// Shows Contents of the Dictionaries at a per item level.
			foreach(KeyValuePair<string, ItemInfo> kvp in Globals.Items)
			{
				ConsoleLog("Entry: "+kvp.Key+" -- "+kvp.Value);
			}
			
			foreach(KeyValuePair<string, int> kvp in Globals.WorldGoldGearRequirement)
			{
				ConsoleLog("Entry: "+kvp.Key+" -- "+kvp.Value);
			}
			
			foreach(KeyValuePair<string, float> kvp in Globals.DropChance)
			{
				ConsoleLog("Entry: "+kvp.Key+" -- "+kvp.Value);
			}
			
		}
		catch(Exception e)
		{
			// The first bad row stops parsing. Rows from tables already parsed stay in Globals.
			ConsoleLog("Error Parsing Data: "+e);
			parsedDataSuccessfully = false;
		}
	}
	
	private void ParseStaticData()
	{
		parsedStaticDataSuccessfully = true;
		try{
			// Items[0] must be an IMAGE entry with a material, and Items[1] a TEXT entry. A null
			// material throws and is reported as a parse failure. An entry filtered out by
			// ShouldDownload leaves a null texture or link.
			Globals.MoreGamesInternalImage = Items[0].Texture;
			Items[0].MaterialToBeAltered.mainTexture = Globals.MoreGamesInternalImage;
			Globals.MoreGamesInternalLink = Items[1].Text;
			ConsoleLog ("MoreGamesInternalLink: " + Globals.MoreGamesInternalLink);
		}
		catch(Exception e) {
			ConsoleLog ("Error with Static Data Parsing: "+e);
			parsedStaticDataSuccessfully = false;
		}

	}
	
	private void Awake()
	{
		// Enable or disable onscreen debug based on settings.
		if (ShowOnScreenDebugLog) {
			// Text_OnScreenDebug must be assigned even when the on-screen log is off, because both
			// branches use it.
			Text_OnScreenDebug.gameObject.SetActive(true);
		} else {
			Text_OnScreenDebug.gameObject.SetActive(false);
		}

		
		WD = new WebData();
		
		LoadingScreen.SetActive(true);
		
		// Fires once after LengthUntilTimeOut seconds through InitializationError.
		Invoke("TimeOut", LengthUntilTimeOut);
	}
	
	private IEnumerator Start()
	{
		
		// Check for connection
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			InitializationError("ROBOTO REQUIRES AN INTERNET CONNECTION TO PLAY.\nPLEASE CONNECT TO A NETWORK VIA WIFI OR YOUR MOBILE DATA PROVIDER", true);
			yield break;
		}
		
		// Fetch version key
		yield return StartCoroutine("FetchVersionKey");
		
		if (!versionKeyDownloadedSuccessfully)
		{
			InitializationError("THERE WAS AN ERROR CONNECTING TO THE SERVER.\nPLEASE VERIFY THAT YOU CAN CONNECT TO THE INTERNET", true);
			yield break;
		}
		
		// Checks most recent version key and see if local data is up-to-date.
		LoadLocalVersionKey();
		
		// If the local data is up-to-date, it is alright to load from the local data set.
		if (localVersionKey == onlineVersionKey)
		{
			ConsoleLog("Local Data is up-to-date; Skipping Download Step and Using Local Data Instead");
			LoadLocalData();
			
			if(!localDataLoadedSuccessfully)
			{
				yield return StartCoroutine("DownloadAndSaveNewData");
				if (!dataDownloadedSuccessfully)
				{
					InitializationError("THERE WAS AN ERROR DOWNLOADING DATA FROM THE SERVER.\nPLEASE VERIFY THAT YOU HAVE A WORKING INTERNET CONNECTION.", true);
					yield break;
				}
			}
		}
		
		// If the local data is not up-to-date, we download the new data from the online source and save the new data.
		// We need to update the local Version Key to reflect this decision.		
		else
		{
			ConsoleLog("Local Data is outdated; New Data will now be Downloaded");
			
			yield return StartCoroutine("DownloadAndSaveNewData");
			
			if (!dataDownloadedSuccessfully)
			{
				InitializationError("THERE WAS AN ERROR DOWNLOADING DATA FROM THE SERVER.\nPLEASE VERIFY THAT YOU HAVE A WORKING INTERNET CONNECTION.", true);
				yield break;
			}
			
			// The key is stored only once the new data is saved, so a download that fails or is cut
			// short is made again on the next run.
			localVersionKey = onlineVersionKey;
			SaveLocalVersionKey();
		}
		
		ParseLoadedData();
		
		if (!parsedDataSuccessfully)
		{
			InitializationError("THERE WAS AN ERROR PARSING SERVER DATA.\nPLEASE TRY PLAYING AGAIN LATER.", true);
			yield break;
		}
		
		yield return StartCoroutine("DownloadStaticData");

		if (!staticDataDownloadedSuccessfully)
		{
			InitializationError("THERE WAS AN ERROR DOWNLOADING DATA FROM THE SERVER.\nPLEASE VERIFY THAT YOU HAVE A WORKING INTERNET CONNECTION.", true);
			yield break;
		}
		
		ParseStaticData();
		
		if (!parsedStaticDataSuccessfully)
		{
			InitializationError("THERE WAS AN ERROR PARSING SERVER DATA.\nPLEASE TRY PLAYING AGAIN LATER.", true);
			yield break;
		}
		
		LoadingFinished();
		
		yield return new WaitForSeconds(0.1f);
		
		if(!DoNotContinue)
			Continue ();
	}
	
	private IEnumerator FetchVersionKey()
	{
		versionKeyDownloadedSuccessfully = true;
		ConsoleLog("Fetching Version Key...");
		
		int attemptsRemaining = NumberOfDownloadAttempts;
		string errorMsg = string.Empty;
		
		// With NumberOfDownloadAttempts at zero or below, no request is made and the fetch fails.
		while (attemptsRemaining > 0)
		{
			WWW www = new WWW(FileLocation + VersionKeyFile);
			
			yield return www;
			
			// Only transport errors are retried. A response that arrives but is not an integer
			// ends the attempts at once.
			if (string.IsNullOrEmpty(www.error))
			{
				int temp = -1;
				
				if (int.TryParse(www.text, out temp))
				{
					onlineVersionKey = temp;
					
					ConsoleLog("Current Online Version Key: " + onlineVersionKey);
				}
				else
				{
					versionKeyDownloadedSuccessfully = false;
					
					ConsoleLog("Version Key Data Parsed Unsuccessfully");
				}

				yield break;
			}
			else
			{
				errorMsg = www.error;
			}
			
			attemptsRemaining--;
		}
		
		versionKeyDownloadedSuccessfully = false;
		
		ConsoleLog("Version Key download returned with error: " + errorMsg);
	}
	
	private void SaveLocalVersionKey()
	{
		ConsoleLog("Saving Version Key...");
		
		FileStream fs = File.Create(Application.persistentDataPath + "/dataVersion.dat");
		
		try
		{
			BinaryWriter bw = new BinaryWriter(fs);
			bw.Write(localVersionKey);
			bw.Flush();
			
			ConsoleLog("Saved Current Version: " + localVersionKey);
		}
		catch (Exception e)
		{
			ConsoleLog("VK Write Serialization Exception: " + e);
		}

		fs.Close();
	}
	
	private void LoadLocalVersionKey()
	{
		ConsoleLog("Loading Local Version Key...");
		
		if (File.Exists(Application.persistentDataPath + "/dataVersion.dat"))
		{
			FileStream fs = File.Open(Application.persistentDataPath + "/dataVersion.dat", FileMode.Open);
			
			try
			{
				// Reads the four-byte Int32 written by SaveLocalVersionKey.
				localVersionKey = new BinaryReader(fs).ReadInt32();
				fs.Close();
				
				ConsoleLog("Read In Version: " + localVersionKey);
			}
			catch (Exception e)
			{
				fs.Close();
				
				ConsoleLog("VK Read Serialization Exception: " + e);
				ConsoleLog("Attempting to overwrite corrupted file");
				
				// File might have been corrupted, new file is why the serialization step had a problem. Attempt to overwrite the file.
				SaveLocalVersionKey();
			}
		}
		else
		{
			ConsoleLog("No Version File Found... Creating New File.");
			// localVersionKey has not been read here, so the new file holds its current value, 0
			// on a first run.
			SaveLocalVersionKey();
		}
	}
	
	private IEnumerator DownloadAndSaveNewData()
	{
		dataDownloadedSuccessfully = true;
		ConsoleLog("Downloading New Data...");
		
		foreach (Packet entry in WD.data)
		{
			WWW www = new WWW(FileLocation + entry.fileName);
			yield return www;
			
			if (string.IsNullOrEmpty(www.error))
			{
				entry.dataString = www.text;
			}
			else
			{
				dataDownloadedSuccessfully = false;
				ConsoleLog("Entry: " + entry + " Downloaded unsuccessfully with error: " + www.error);
				yield break;
			}
		}

		// This is reached only when every packet downloaded. A failure part way leaves the earlier
		// packets updated in WD but unsaved.
		SaveLocalData();
	}
	
	private IEnumerator DownloadStaticData()
	{
		staticDataDownloadedSuccessfully = true;
		ConsoleLog("Downloading Static Data...");
		// Downloads run one at a time, and the first failure stops the rest.
		foreach (StaticWebInfo item in Items)
		{
			if (item.ShouldDownload())
			{
				WWW www = new WWW(item.FileAddress);
				yield return www;
				
				if (string.IsNullOrEmpty(www.error))
				{
					item.Content = www;
				}
				else
				{
					staticDataDownloadedSuccessfully = false;
					
					ConsoleLog("Item: " + item.FileAddress + " Downloaded unsuccessfully with error: " + www.error);
					yield break;
				}
			}
		}
	}

	private void LoadLocalData()
	{
		localDataLoadedSuccessfully = true;
		ConsoleLog("Loading Local Data...");
		
		if (File.Exists(Application.persistentDataPath + "/data.dat"))
		{
			ConsoleLog("Data file found");
			FileStream fs = File.Open(Application.persistentDataPath + "/data.dat", FileMode.Open);
			
			try
			{
				ConsoleLog("Deserializing the data");
				BinaryReader br = new BinaryReader(fs);
				WebData loaded = new WebData();
				// The packet count comes from the file, not from the seven built by WebData. A
				// file with fewer packets loads here but makes ParseLoadedData throw on its fixed
				// indexes.
				loaded.data = new Packet[br.ReadInt32()];
				for (int i = 0; i < loaded.data.Length; i++)
					loaded.data[i] = new Packet(br.ReadString(), br.ReadString());
				// WD is replaced only after every packet is read, so a failed read leaves the
				// default empty packets in place.
				WD = loaded;
				fs.Close();
				
				ConsoleLog("Read In Data: " + WD);
			}
			catch (Exception e)
			{
				fs.Close();
				
				ConsoleLog("Data Read Serialization Exception: " + e);
				localDataLoadedSuccessfully = false;
			}
		}
		else
		{
			ConsoleLog("No Data File Found...Error.");
			
			localDataLoadedSuccessfully = false;
			return;
		}
	}

	private void SaveLocalData()
	{
		ConsoleLog("Saving New Data...");
		
		FileStream fs = File.Create(Application.persistentDataPath + "/data.dat");
		
		try
		{
			BinaryWriter bw = new BinaryWriter(fs);
			// Layout is an Int32 count, then fileName and dataString as length-prefixed strings
			// per packet. LoadLocalData reads them back in exactly this order.
			bw.Write(WD.data.Length);
			foreach (Packet p in WD.data)
			{
				bw.Write(p.fileName);
				bw.Write(p.dataString);
			}
			bw.Flush();
			
			ConsoleLog("Saved Local Data: " + WD);
		}
		catch (Exception e)
		{
			ConsoleLog("Data Write Serialization Exception: " + e);
		}

		fs.Close();
	}
	
	private void InitializationError(string msg, bool dismissLoadingIcon)
	{
		// Once an error that dismisses the loading icon is shown, later ones, including the
		// timeout, are ignored. The timeout's notice gives way to a later error.
		if (errorAlreadyBeingDisplayed)
			return;
		
		LoadingScreen.SetActive(!dismissLoadingIcon);
		
		FailureNotification.SetActive(true);
		
		Text_FailureMsg.Text = msg;
		errorAlreadyBeingDisplayed = dismissLoadingIcon;
	}
	
	private void LoadingFinished()
	{
		LoadingScreen.SetActive(false);
		FailureNotification.SetActive(false);
		
	}
	
	private void TimeOut()
	{
		// false keeps the loading screen up, since the startup coroutine may still be running, and
		// lets a later error replace this text.
		InitializationError("INITIALIZATION IS TAKING LONGER THAN EXPECTED.\nPLEASE VERIFY THAT YOU HAVE A WORKING INTERNET CONNECTION.", false);
	}
	
	public void Exit()
	{
		Application.Quit();
	}
	
	public void Update()
	{
		// Quitting also works while the timeout message is up and loading is still in progress.
		if (FailureNotification.activeSelf && Input.GetButtonDown("Jump"))
		{
			// Press space bar to exit the app when the error screen is open
			Application.Quit();
		}
	}
	
	// Loads next scene
	public void Continue()
	{
		Application.LoadLevel(NextSceneLevel);
	}

	
	private void ConsoleLog(string log)
	{
		if (ShowDebugLog)
			Debug.Log(log);

		if (ShowOnScreenDebugLog) {
			Text_OnScreenDebug.Text += "*****"+ log+"******\n";
		}
	}

	[System.Serializable]
	public class StaticWebInfo
	{
		public string FileAddress;
		public DownloadType Type;
		public PlatformFilter Filter;
		public bool OverrideFilterInUnityEditor;
		public Material MaterialToBeAltered;
		private string text;
		private Texture2D texture;
		
		public string Text
		{
			get {return text;}
		}
		
		public Texture2D Texture
		{
			get {return texture;}
		}
		
		public WWW Content
		{
			set
			{
				// Only the field matching Type is filled. Type is read when the value is assigned,
				// not when it is downloaded.
				switch(Type)
				{
				case DownloadType.TEXT:
					text = value.text;
					break;
					
				case DownloadType.IMAGE:
					texture = value.texture;
					break;
				}
			}
		}
		
		public bool ShouldDownload()
		{
			// The override only forces a download in the Windows or macOS editor. On devices, it
			// falls through to the filter.
			if(OverrideFilterInUnityEditor)
			{
				if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
				{
					return true;
				}
			}
			
			switch (Filter)
			{
			case PlatformFilter.ALL:
				return true;
				
			case PlatformFilter.MOBILE_W_FIRETV:
				// The Fire TV check uses SystemInfo.deviceModel and ignores the platform, so a
				// Fire TV counts as Android and as Fire TV. The WO_FIRETV cases exclude it even
				// though it is Android.
				return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player || SystemInfo.deviceModel == "Amazon AFTB");
				
			case PlatformFilter.MOBILE_WO_FIRETV:
				return ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player) && SystemInfo.deviceModel != "Amazon AFTB");
				
			case PlatformFilter.ANDROID_IPHONE_W_FIRETV:
				return (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || SystemInfo.deviceModel == "Amazon AFTB");
				
			case PlatformFilter.ANDROID_IPHONE_WO_FIRETV:
				return ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && SystemInfo.deviceModel != "Amazon AFTB");
				
			case PlatformFilter.ANDROID_ONLY:
				return (Application.platform == RuntimePlatform.Android);
				
			case PlatformFilter.IPHONE_ONLY:
				return (Application.platform == RuntimePlatform.IPhonePlayer);
				
			case PlatformFilter.FIRETV_ONLY:
				return (SystemInfo.deviceModel == "Amazon AFTB");
				
			case PlatformFilter.WP81_ONLY:
				return (Application.platform == RuntimePlatform.WP8Player);
			}
			
			// Any filter value not listed is never downloaded.
			return false;
		}
		
	}
	

	#region WEB DATA_CONTROLLER

	public enum DownloadType {TEXT, IMAGE}
	
	public enum PlatformFilter {ALL, MOBILE_W_FIRETV, MOBILE_WO_FIRETV, ANDROID_IPHONE_W_FIRETV, ANDROID_IPHONE_WO_FIRETV, ANDROID_ONLY, IPHONE_ONLY, FIRETV_ONLY, WP81_ONLY}
	
	[Serializable]
	private class Packet
	{
		public string fileName;
		public string dataString;

		public Packet(string _file)
		{
			fileName = _file;
			dataString = string.Empty;
		}

		public Packet(string _file, string _data)
		{
			fileName = _file;
			dataString = _data;
		}
		
		public override string ToString()
		{
			// Includes the whole dataString, so logging WD dumps every table.
			return "[" + fileName + "," + dataString + "]";
		}
	}

	[Serializable]
	private class WebData
	{
		// Location of complex data.
		public Packet[] data;
		
		public WebData()
		{
			// Index order is fixed here: 0 weapons, 1 gizmos, 2 ammo, 3 upgrades, 4 coins, 5 world
			// requirements, 6 drop rates. ParseLoadedData depends on this order.
			data = new Packet[7];
			
			data[0] = new Packet("roboto_getWeapons_LIVE.php"); //WEAPONS
			data[1] = new Packet("roboto_getGizmos_LIVE.php"); //GIZMOS
			data[2] = new Packet("roboto_getAmmo_LIVE.php"); //AMMO
			data[3] = new Packet("roboto_getUpgrades_LIVE.php"); //UPGRADES
			data[4] = new Packet("roboto_getCoins_LIVE.php"); //COINS
			data[5] = new Packet("roboto_getWorldUnlockRequirements_LIVE.php");
			data[6] = new Packet("roboto_getRouletteValues_LIVE.php");
		}

		public override string ToString()
		{
			string str = "{ ";

			foreach(Packet p in data)
				str += "(" + p + ")";

			str += " }";

			return str;
		}
	}
	#endregion
}
