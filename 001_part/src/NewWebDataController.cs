using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;
using System.IO;

public class NewWebDataController : MonoBehaviour 
{	
	public enum DownloadType { TEXT, IMAGE }
	public enum PlatformFilter 
	{ 
		ALL,
		MOBILE_W_FIRETV,
		MOBILE_WO_FIRETV,
		ANDROID_IPHONE_W_FIRETV,
		ANDROID_IPHONE_WO_FIRETV,
		ANDROID_ONLY,
		IPHONE_ONLY,
		FIRETV_ONLY,
		WP81_ONLY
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
		
		public string Text { get { return text; } }
		public Texture2D Texture { get { return texture; } }
		
		/// <summary>
		/// Only the field that matches Type is filled; the other stays null.
		/// </summary>
		public WWW Content
		{
			set
			{
				switch (Type)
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
			// Only the Windows and macOS editors bypass the filter. On any other platform the flag
			// is ignored and Filter decides.
			if (OverrideFilterInUnityEditor)
			{
				switch (Application.platform)
				{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.OSXEditor:
					return true;
				}
			}

			switch (Filter)
			{
			case PlatformFilter.ALL:
				return true;
			case PlatformFilter.MOBILE_W_FIRETV:
				switch (Application.platform)
				{
				case RuntimePlatform.Android:
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.WP8Player:
					return true;
				}
				// FIRETV is detected only by this device model string, because the platform check
				// alone cannot tell it apart.
				return SystemInfo.deviceModel == "Amazon AFTB";
				
			case PlatformFilter.MOBILE_WO_FIRETV:
				switch (Application.platform)
				{
				case RuntimePlatform.Android:
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.WP8Player:
					return SystemInfo.deviceModel != "Amazon AFTB";
				}
				return false;

			case PlatformFilter.ANDROID_IPHONE_W_FIRETV:
				switch (Application.platform)
				{
				case RuntimePlatform.Android:
				case RuntimePlatform.IPhonePlayer:
					return true;
				}
				return SystemInfo.deviceModel == "Amazon AFTB";
			
			case PlatformFilter.ANDROID_IPHONE_WO_FIRETV:
				switch (Application.platform)
				{
				case RuntimePlatform.Android:
				case RuntimePlatform.IPhonePlayer:
					return SystemInfo.deviceModel != "Amazon AFTB";
				}
				return false;
				
			case PlatformFilter.ANDROID_ONLY:
				return Application.platform == RuntimePlatform.Android;
				
			case PlatformFilter.IPHONE_ONLY:
				return Application.platform == RuntimePlatform.IPhonePlayer;
				
			case PlatformFilter.FIRETV_ONLY:
				return SystemInfo.deviceModel == "Amazon AFTB";
				
			case PlatformFilter.WP81_ONLY:
				return Application.platform == RuntimePlatform.WP8Player;
					
			default:
				return false;
			}
		}
	}
	
	[Header("Static Web Info")]
	public StaticWebInfo[] Items;
	public bool ShowOnScreenDebugLog = false;
	public SpriteText Text_OnScreenDebug;
	public bool DoNotContinue = false;
	public bool TestResourceFile = false;
	
	#region PRIVATE MEMBER VARIABLES
	
		// int variables to hold the most up-to-date version key and the locally saved one
		private int localVersionKey = 0;
		private int onlineVersionKey = 0;
		
		// to determine whether the data downloaded successfully
		private bool versionKeyDownloadedSuccessfully = false;
		private bool dataDownloadedSuccessfully = false;
		private bool staticDataDownloadedSuccessfully = false;
		private bool parsedStaticDataSuccessfully = false;
		
		// to determine whether the local data was corrupted or missing
		private bool dataFileCorrupted = false;
		private bool dataFileMissing = false;
		
		// for saving and reading in from the data file
		private WebData WD;
	#endregion

	#region PUBLIC MEMBER VARIABLES
	
		[Header("General Web Info")]
		public string DataResourceFile = "InitialData";
		public string FileLocation = "http://games.example/Roboto/";
		
		// the version key at this location will be the most up-to-date one
		private string  VersionKeyFile = "roboto_getCurrentVersionKey_LIVE.php";
	
	#endregion
	
	#region PUBLIC INSPECTOR VARIABLES
	
		[Header("Download Attempts")]
		public int NumberOfDownloadAttempts = 3;	// attempting to get data X times before failing
	
		[Header("Debug")]
		public bool ShowDebugLog = true;			// should the error messages in the console be displayed
	
	#endregion

	/// <summary>
	/// Parse the WD and use the value to fill the Globals.Items
	/// </summary>
	private void ParseLoadedData()
	{
		ConsoleLog("Parsing Loaded Data...");
		// A malformed row throws into the catch below, which skips that row and every later
		// section, while the rows already stored in Globals stay.
		try
		{
			// ITEM PARSING START HERE
			string dataSection = WD.data[0].dataString;
			string[] items = dataSection.Split('\n');
			
			// going through an entire set
			for (int i = 0; i < items.Length-1; i++)
			{
				// get a row in the entire set
				string[] itemData = items[i].Split('|');
				// read the itemIDName in
				Globals.Items[itemData[0]] = new WeaponInfo(itemData[1], itemData[2], int.Parse(itemData[3]));
			}
			
			dataSection = WD.data[1].dataString;
			items = dataSection.Split('\n');
			
			for (int i = 0; i < items.Length-1; i++)
			{
				// get a row in the entire set
				string[] itemData = items[i].Split('|');
				// read the itemIDName in
				Globals.Items[itemData[0]] = new GizmoInfo(itemData[1], itemData[2], int.Parse(itemData[3]), int.Parse(itemData[4]), int.Parse(itemData[5]), float.Parse(itemData[6], CultureInfo.InvariantCulture));
			}
			
			dataSection = WD.data[2].dataString;
			items = dataSection.Split('\n');
			
			for (int i = 0; i < items.Length-1; i++)
			{
				// get a row in the entire set
				string[] itemData = items[i].Split('|');
				// read the itemIDName in
				Globals.Items[itemData[0]] = new AmmoInfo(itemData[1], itemData[2], int.Parse(itemData[3]));
			}
			
			dataSection = WD.data[3].dataString;
			items = dataSection.Split('\n');
			
			for (int i = 0; i < items.Length-1; i++)
			{
				// get a row in the entire set
				string[] itemData = items[i].Split('|');
				// read the itemIDName in
				Globals.Items[itemData[0]] = new UpgradeInfo(itemData[1], itemData[2], int.Parse(itemData[3]), int.Parse(itemData[4]));
			}
			
			dataSection = WD.data[4].dataString;
			items = dataSection.Split('\n');
			
			for (int i = 0; i < items.Length-1; i++)
			{
				// get a row in the entire set
				string[] itemData = items[i].Split('|');
				// read the itemIDName in
				Globals.Items[itemData[0]] = new CoinInfo(itemData[1], itemData[2], int.Parse(itemData[3]));
			}
			
			// GOLD REQUIREMENTS START HERE
			dataSection = WD.data[5].dataString;
			items = dataSection.Split('\n');
			
			for (int i = 0; i < items.Length-1; i++)
			{
				// get a row in the entire set
				string[] goldReqRow = items[i].Split('|');
				// read the key in and store it in the dictionary
				Globals.WorldGoldGearRequirement[goldReqRow[0]] = int.Parse(goldReqRow[1]);
			}
			
			// ROULETTE VALUES START HERE
			dataSection = WD.data[6].dataString;
			items = dataSection.Split('\n');
			
			for (int i = 0; i < items.Length-1; i++)
			{
				// get a row in the entire set
				string[] rouletteItemValue = items[i].Split('|');
				// read the key in and store it in the dictionary
				Globals.DropChance[rouletteItemValue[0]] = float.Parse(rouletteItemValue[1], CultureInfo.InvariantCulture);
			}
			
			ConsoleLog("Successfully Parsed Data");
			//DEBUG START
			foreach (KeyValuePair<string, ItemInfo> entry in Globals.Items)
			{
			   ConsoleLog("Entry: " + entry.Key + " -- " + entry.Value);
			}
			
			foreach (KeyValuePair<string, int> entry in Globals.WorldGoldGearRequirement)
			{
			   ConsoleLog("Entry: " + entry.Key + " -- " + entry.Value);
			}
			
			foreach (KeyValuePair<string, float> entry in Globals.DropChance)
			{
			   ConsoleLog("Entry: " + entry.Key + " -- " + entry.Value);
			}
			//DEBUG END
		} 
		catch (Exception e)
		{
			ConsoleLog("Error Parsing Data: " + e);
		}
	}
	
	private void ParseStaticData()
	{
		// Items[0] must be the image entry with a material assigned and Items[1] the text entry;
		// any other layout throws here and clears this flag. An entry skipped by ShouldDownload
		// leaves a null Texture or Text, which is assigned without error.
		parsedStaticDataSuccessfully = true;
		
		try
		{
			Globals.MoreGamesInternalImage = Items[0].Texture;
			Items[0].MaterialToBeAltered.mainTexture = Globals.MoreGamesInternalImage;
			
			Globals.MoreGamesInternalLink = Items[1].Text;
			ConsoleLog("MoreGamesInternalLink: " + Globals.MoreGamesInternalLink);
		}
		catch (Exception e)
		{
			ConsoleLog("Error with Static Data Parsing: " + e);
			parsedStaticDataSuccessfully = false;
		}
	}

	// Use this for initialization
	void Awake() 
	{
		// determine whether the debug log should be shown
		if (ShowOnScreenDebugLog)
			Text_OnScreenDebug.gameObject.SetActive(true);
		else
			Text_OnScreenDebug.gameObject.SetActive(false);
	
		// load the local data first for instant loading, and for incase no data is obtained
		LoadLocalData();
		
		// parse the loaded data
		ParseLoadedData();
	}
	
	
	IEnumerator Start () 
	{
		// just a way to prevent this data checking at all
		if (DoNotContinue)
		{
			// end the script
			yield break;
		}
		
		#region REACHABILITY_BLOCK
		// test to see if user has internet connection
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			ConsoleLog("Network Unreachable...Ending WebDataController Process.");
			
			// end the script, we don't need to download anything
			yield break;
		}
		#endregion
		
		
		#region FETCH_VERSION_KEY_BLOCK
		// These coroutines are started by method name, so renaming FetchVersionKey,
		// DownloadAndSaveNewData or DownloadStaticData silently stops them from running.
		yield return StartCoroutine("FetchVersionKey");
		#endregion
		
		
		#region FETCH_AND_SAVE_ALL_DATA_BLOCK
		
		// no point in continuing if the version key download was unsuccessful
		if (!versionKeyDownloadedSuccessfully )
		{
			ConsoleLog("Version Key Download was Unsuccessful...Ending WebDataController Process.");
			// end the script
			yield break;
		}
		 	
		// A missing or corrupted data file leaves localVersionKey at 0, and the check below then
		// forces a full download whatever the keys are.
		if (!dataFileCorrupted && !dataFileMissing)
		{	
			LoadLocalVersionKey();
		}
		
		// compare the two keys and see which is newer/older
		// don't need to do anything if the program was 
		// 1) able to successfully connect a download a version key, and
		// 2) local data is up-to-date with the downloaded data
		if (!dataFileCorrupted && !dataFileMissing && localVersionKey == onlineVersionKey)
		{
			ConsoleLog("Local Data is up-to-date...Skipping this section.");
		}
		else
		{
			if (dataFileCorrupted)
			{
				ConsoleLog("Local Data File was corrupted; New Data will now be downloaded");
			}
			else if (dataFileMissing)
			{
				ConsoleLog("Local Data File missing; New Data will now be downloaded");
			}
			else
			{
				ConsoleLog("Local Data is outdated; New Data will now be Downloaded");
			}
			
			
			// download the access PHP data and save it
			yield return StartCoroutine("DownloadAndSaveNewData");
	
			// since the dataString is changed 
			if (!dataDownloadedSuccessfully)
			{
				ConsoleLog("Data Download was Unsuccessful...Ending WebDataController Process.");
				yield break;
			}
			
			// set the local GLOBAL_VERSION_KEY equal to the online one because now the data is the same!
			localVersionKey = onlineVersionKey;
			
			// save the new VersionKey into the data file.
			SaveLocalVersionKey();
			
			// parse the new data so that this session uses it too
			ParseLoadedData();
		}
		
		#endregion
		
		#region PARSE_AND_SAVE_STATIC_DATA_BLOCK
		yield return StartCoroutine("DownloadStaticData");

		if (!staticDataDownloadedSuccessfully)
		{
			ConsoleLog("Static Data Download was Unsuccessful...Ending WebDataController Process.");
			// end the script
			yield break;
		}
		
		// parse the static data
		ParseStaticData();
		
		if (!parsedStaticDataSuccessfully)
		{
			ConsoleLog("Static Data Parsed Unsuccessfully...Ending WebDataController Process.");
			// end the script
			yield break;
		}
		#endregion
	}

	
	IEnumerator FetchVersionKey()
	{		
		// assume that the VK download will be successful
		versionKeyDownloadedSuccessfully = true;
		ConsoleLog("Fetching Version Key...");
		
		int attemptsRemaining = NumberOfDownloadAttempts;
		string errorMsg = string.Empty;
		
		while (attemptsRemaining > 0)
		{
			// crete a new WWW variable/object
			WWW www = new WWW(FileLocation + VersionKeyFile);
			yield return www;
			
			// if no errors are found, it's good to go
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
					ConsoleLog("Version Key Data Parsed Unsuccessfully: " + www.text);
				}
				
				// data was successfully downloaded, so end the coroutine
				yield break;
			}
			// download resulted in an error, so save the error and try again
			// given the amount of attempts remaining
			else 
			{
				errorMsg = www.error;
				// no recursion, just decrement and try again
				attemptsRemaining--;
			}
		}
		
		// the loop went through, but it couldn't get the VK after X attempts, so error out
		versionKeyDownloadedSuccessfully = false;
		ConsoleLog("Version Key download returned with error: " + errorMsg);
	}
	
	void SaveLocalVersionKey()
	{
		ConsoleLog("Saving Version Key...");
		
		// create a new BinaryWriter and FileStream
		FileStream file = File.Create(Application.persistentDataPath + "/dataVersion.dat");
		BinaryWriter writer = new BinaryWriter(file);
		try
		{
			// write out the local version key
			writer.Write(localVersionKey);
			writer.Flush();
			ConsoleLog( "Saved Current Version: " + localVersionKey);
		}
		catch (Exception e)
		{
			ConsoleLog( "VK Write Serialization Exception: " + e);
		}
		
		file.Close();
	}
	
	void LoadLocalVersionKey()
	{
		ConsoleLog( "Loading Local Version Key...");
		
		// if the file exists, then load it. Otherwise, doesn't matter because the variable has already been initialized to 0
		if(File.Exists(Application.persistentDataPath + "/dataVersion.dat"))
		{	
			FileStream file = File.Open(Application.persistentDataPath + "/dataVersion.dat", FileMode.Open);
			BinaryReader reader = new BinaryReader(file);

			try
			{
				// On a short or unreadable file, ReadInt32 throws before assigning.
				// localVersionKey then stays 0, and that 0 is written back below.
				localVersionKey = reader.ReadInt32();
				file.Close();
				ConsoleLog("Read In Version: " + localVersionKey);
			}
			catch (Exception e)
			{
				// make sure to close the file stream
				file.Close();
				
				ConsoleLog( "VK Read Serialization Exception: " + e);
				ConsoleLog( "Attempting to overwrite corrupted file");
				SaveLocalVersionKey();
			}
			
		}
		else
		{
			ConsoleLog( "No Version File Found... Creating New File.");
			SaveLocalVersionKey();
		}
	}
	
	IEnumerator DownloadAndSaveNewData()
	{	
		// assume the data will be valid
		dataDownloadedSuccessfully = true;
		ConsoleLog("Downloading New Data...");
		
		// create a new container just to easily retrieve INDIVIDUAL entries
		WD = new WebData();
		
		foreach (Packet entry in WD.data)
		{			
			// download a new php file
			WWW www = new WWW(FileLocation + entry.fileName);
			
			// wait until the download has finished
			yield return www;
			
			// if no errors are found, it's good to go
			if (string.IsNullOrEmpty(www.error))
			{
				entry.dataString = www.text;
			}
			// download resulted in an error, so stop the download process
			else 
			{
				dataDownloadedSuccessfully = false;
				ConsoleLog("Entry: " + entry + " Downloaded unsuccessfully with error: " + www.error);
				yield break;
			}
		}
		ConsoleLog("New Data Finished Downloading");
		
		// save the new data into the data file
		SaveLocalData();
	}
	
	IEnumerator DownloadStaticData()
	{	
		// assume the data will be valid
		staticDataDownloadedSuccessfully = true;
		ConsoleLog("Downloading Static Data...");
		
		// Items that fail ShouldDownload are skipped and keep null content. The first failed
		// download ends the loop, so later items are never fetched.
		foreach (StaticWebInfo item in Items)
		{
			if (item.ShouldDownload())
			{	
				// don't need to check if intenetReachable is NotReachable because that is already guaranteed
				WWW www = new WWW(item.FileAddress);
			
				// we need to wait until the data has downloaded
				yield return www;
				
				// if no errors were found, that's good, so set the website info to the  www variable
				if (string.IsNullOrEmpty(www.error))
				{
					item.Content = www;
				}
				// download resulted in an error, so save the error and break out of the main for loop because nothing that follows will be valid
				else
				{
					staticDataDownloadedSuccessfully = false;
					
					ConsoleLog("Item: " + item.FileAddress + " Downloaded unsuccessfully with error: " + www.error);
					
					// this will stop the download process.
					yield break;
				}
			}
		}
		ConsoleLog("Static Data Finished Downloading");
	}
	
	void LoadLocalData()
	{
		// set the boolean to false first
		dataFileCorrupted = false;
		dataFileMissing = false;
	
		
		ConsoleLog( "Loading Local Data...");
		
		// The test path skips data.dat and leaves both flags false, so Start treats the resource
		// contents as valid local data and compares version keys.
		if (TestResourceFile)
		{
			ConsoleLog("Testing Resource File Load");
			LoadResourceFile();
			return;
		}
		// if the file exists, then load it. Otherwise, just do nothing.
		if(File.Exists(Application.persistentDataPath + "/data.dat"))
		{	
			ConsoleLog("Data file found");
			FileStream file = File.Open(Application.persistentDataPath + "/data.dat", FileMode.Open);
			BinaryReader reader = new BinaryReader(file);
		
			try
			{
				ConsoleLog("Deserializing the data");
				// load in the WebData file
				WD = WebData.Read(reader);
				file.Close();
				ConsoleLog("Read In Data: " + WD);
			}
			catch (Exception e)
			{
				file.Close();
			
				ConsoleLog( "Data Read Serialization Exception: " + e);
				ConsoleLog("Using Default Resource File.");
				
				// set the dataFileCorrupted variable to true
				dataFileCorrupted = true;
				LoadResourceFile();
			}
		}
		else
		{
			ConsoleLog( "No Data File Found...Using Default Resource File.");
			
			// set the dataFileMissing variable to true
			dataFileMissing = true;
			LoadResourceFile();
		}
	}
	
	private void LoadResourceFile()
	{
		// The resource named by DataResourceFile must exist; otherwise Resources.Load returns null
		// and the next line throws inside Awake.
		TextAsset txtAsset = (TextAsset) Resources.Load(DataResourceFile);
		string resourceText = txtAsset.text;
		
		string[] lineBreakType = { "\r\n", "\n", "\r" };
		
		// Blank lines are dropped here, and each kept line gets "\n" appended below. That gives
		// the same trailing-newline layout as downloaded data, which the Length-1 loops in
		// ParseLoadedData depend on.
		string[] files = resourceText.Split(lineBreakType, StringSplitOptions.RemoveEmptyEntries);
		
		ConsoleLog("Loading Data Resource File...");
		
		WD = new WebData();
	
		Packet currentEntry = null;	
		
		int numberOfItems = 0;
		for (int i = 0; i < files.Length; i++)
		{
			// find the prefix
			if (files[i].Contains("__"))
			{
				if (currentEntry != null)
				{
					ConsoleLog("Entry " + currentEntry.resourceKey + " added with " + numberOfItems + " items");
				}
				currentEntry = WD.GetEntry(files[i]);
				numberOfItems = 0;
			}
			else
			{
				if (currentEntry != null)
				{
					currentEntry.dataString += files[i] + "\n";
					numberOfItems++;
				}
			}
		}
		ConsoleLog("Data Resource File Loaded");
	}
	
	void SaveLocalData()
	{		
		ConsoleLog("Saving New Data...");
		
		// create a new BinaryWriter and FileStream
		FileStream file = File.Create(Application.persistentDataPath + "/data.dat");
		BinaryWriter writer = new BinaryWriter(file);
		try
		{
			// write out the WebData filefile
			WD.Write(writer);
			writer.Flush();
			ConsoleLog( "Saved Local Data: " + WD);
		}
		catch (Exception e)
		{
			ConsoleLog( "Data Write Serialization Exception: " + e);
		}
		
		file.Close();
	}
	
	#region HELPER_METHODS
	void ConsoleLog(string log)
	{
		if (ShowDebugLog)
			Debug.Log(log);
		if (ShowOnScreenDebugLog)
		{
			Text_OnScreenDebug.Text += "*****" + log + "******\n";
		}
	}
	
	[Serializable]
	private class Packet
	{
		public string fileName;
		public string resourceKey;
		public string dataString;
		
		public Packet(string _file, string _resourceKey, string _data = "")
		{
			fileName = _file;
			resourceKey = _resourceKey;
			dataString = _data;
		}
		
		public override string ToString()
		{
			return "[" + fileName + "," + resourceKey + "," + dataString + "]";
		}
	}
	
	[Serializable]
	private class WebData
	{
		public Packet[] data;
		
		public WebData()
		{
			data = new Packet[7];
			
			data[0] = new Packet("roboto_getWeapons_LIVE.php", "__WEAPONS__");
			data[1] = new Packet("roboto_getGizmos_LIVE.php", "__GIZMOS__");
			data[2] = new Packet("roboto_getAmmo_LIVE.php", "__AMMO__");
			data[3] = new Packet("roboto_getUpgrades_LIVE.php", "__UPGRADES__");
			data[4] = new Packet("roboto_getCoins_LIVE.php", "__COINS__");
			data[5] = new Packet("roboto_getWorldUnlockRequirements_LIVE.php", "__WORLDUNLOCKREQUIREMENTS__");
			data[6] = new Packet("roboto_getRouletteValues_LIVE.php", "__ROULETTEVALUES__");
		}
		
		public override string ToString()
		{
			string s = "{ ";
			foreach (Packet entry in data)
			{
				s += "(" + entry + ")";
			}
			s += " }";
			return s;
		}
		
		public Packet GetEntry(string key)
		{
			for (int i = 0; i < data.Length; i++)
			{
				if (key == data[i].resourceKey)
				{
					return data[i];
				}
			}
			return null;
		}
		
		public void Write(BinaryWriter writer)
		{
			writer.Write(data.Length);
			foreach (Packet entry in data)
			{
				// BinaryWriter.Write(string) throws on null, so nulls are written as empty
				// strings. Each string is length-prefixed, which ReadString relies on.
				writer.Write(entry.fileName ?? string.Empty);
				writer.Write(entry.resourceKey ?? string.Empty);
				writer.Write(entry.dataString ?? string.Empty);
			}
		}
		
		public static WebData Read(BinaryReader reader)
		{
			WebData webData = new WebData();
			int count = reader.ReadInt32();
			// The entry count must equal the 7 packets built by the constructor. The names and
			// keys read below replace the constructor's values, so GetEntry uses whatever keys
			// were saved.
			if (count != webData.data.Length)
			{
				throw new IOException("Unexpected number of data entries: " + count);
			}
			for (int i = 0; i < count; i++)
			{
				webData.data[i].fileName = reader.ReadString();
				webData.data[i].resourceKey = reader.ReadString();
				webData.data[i].dataString = reader.ReadString();
			}
			return webData;
		}
	}
	#endregion
}
