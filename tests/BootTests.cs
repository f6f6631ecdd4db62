using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	/// <summary>
	/// Setting prefix that points WebDataController at a data server; each Loading test appends a
	/// URL to it.
	/// </summary>
	const string Loc = "WebDataController.FileLocation=";

	string DataFile { get { return Path.Combine(Dir, "data.dat"); } }
	/// <summary>
	/// Reads the first four bytes the same way Save writes them, with BitConverter, so a saved key
	/// of 3 reads back as 3.
	/// </summary>
	int SavedKey() { return BitConverter.ToInt32(File.ReadAllBytes(Path.Combine(Dir, "dataVersion.dat")), 0); }

	// A saved version key and data.dat: none, "corrupt", or packets whose weapons hold only "Local"
	// (NewWebDataController's packets also carry a resource key).
	void Save(int key, string data, bool resourceKeys)
	{
		Directory.CreateDirectory(Dir);
		File.WriteAllBytes(Path.Combine(Dir, "dataVersion.dat"), BitConverter.GetBytes(key));
		// Two bytes, too few even for the leading four-byte packet count, which is what the
		// corrupted-file case relies on.
		if (data == "corrupt")
			File.WriteAllText(DataFile, "xx");
		// Null and corrupt stop here, so null leaves no data.dat written at all.
		if (data != "saved")
			return;
		using (BinaryWriter w = new BinaryWriter(File.Create(DataFile)))
		{
			// Seven packets, each holding a file name, the resource key when asked for, and the
			// file's text. Only packet 0 has text: one row naming the item Local, which the server
			// data does not give, so finding Local in Globals.Items shows that the local file was
			// loaded.
			w.Write(7);
			for (int i = 0; i < 7; i++)
			{
				w.Write("file" + i);
				if (resourceKeys)
					w.Write("key" + i);
				w.Write(i == 0 ? "Local|LOCAL|saved|1\n" : "");
			}
		}
	}

	// A copy of the data server with one file replaced, or removed when content is null.
	string Server(string file, string content)
	{
		string dir = Path.Combine(Dir, "server");
		Directory.CreateDirectory(dir);
		// Copies every file of the server folder, then replaces the named one; File.Delete passes
		// silently when that file is absent.
		foreach (string f in Directory.GetFiles(new Uri(ServerFiles).LocalPath))
			File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		File.Delete(Path.Combine(dir, file));
		if (content != null)
			File.WriteAllText(Path.Combine(dir, file), content);
		// The trailing slash makes the URL a folder, so file names the game appends resolve inside
		// it.
		return new Uri(dir + "/").AbsoluteUri;
	}

	// The server's decimals use a dot, whatever the device's language.
	[Theory]
	[InlineData("")]
	[InlineData("de-DE")]
	public void BootDownloadsSavesParsesAndOpensTitleMenu(string culture)
	{
		// An empty name gives the invariant culture; de-DE writes decimals with a comma, so 1.5
		// and 10 only come out right if parsing does not follow the device culture.
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		Run("Loading", Loc + ServerFiles, "1");
		Assert.True(Shown("LoadingScreen"));
		Assert.False(Shown("FailureNotification"));
		Do("120");
		Assert.Equal("TitleMenu", Application.loadedLevelName);
		Assert.Equal(150, Globals.Items["Laser"].Value);
		Assert.Equal(ItemType.GIZMO, Globals.Items["Shield"].Type);
		Assert.Equal(25, Globals.WorldGoldGearRequirement["LevelSelect_W2"]);
		Assert.Equal(10f, Globals.DropChance["Invincible"]);
		Assert.Equal(1.5f, ((GizmoInfo)Globals.Items["Magnet"]).FloatValue);
		Assert.Equal("http://moregames.example/", Globals.MoreGamesInternalLink);
		Assert.NotNull(Globals.MoreGamesInternalImage);
		// The server's version key is 3, saved together with data.dat, which now holds the
		// server's laser text.
		Assert.Equal(3, SavedKey());
		Assert.Contains("Fires a fast beam", File.ReadAllText(DataFile));
	}

	[Fact]
	public void BootOfflineShowsErrorAndJumpQuits()
	{
		// With no network the failure screen replaces the loading screen within two steps, and
		// Jump quits without changing scene.
		Run("Application.internetReachability=NotReachable", "Loading", Loc + ServerFiles, "2");
		Assert.True(Shown("FailureNotification"));
		Assert.False(Shown("LoadingScreen"));
		Assert.StartsWith("ROBOTO REQUIRES AN INTERNET CONNECTION", Text("Text_FailureMsg"));
		Do("press:Jump");
		Assert.True(Host.QuitRequested);
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	// Local data (or the bundled data when data.dat is missing or corrupt) loads first; outdated,
	// missing or corrupt data is then downloaded again and saved.
	[Theory]
	[InlineData(2, "saved", "Local Data is outdated")]
	[InlineData(3, null, "Local Data File missing")]
	[InlineData(3, "corrupt", "Local Data File was corrupted")]
	public void DataSceneLoadsLocalDataFirstThenRefreshesIt(int key, string data, string log)
	{
		Save(key, data, true);
		// The Data scene uses NewWebDataController, whose settings take their own prefix; the
		// debug switch puts its log on screen, which is checked below.
		Run("Data", "NewWebDataController.FileLocation=" + ServerFiles, "NewWebDataController.ShowOnScreenDebugLog=true", "60");
		// Only the saved file holds Local, so it shows up only in the outdated case, where that
		// file loaded before the refresh.
		Assert.Equal(data == "saved", Globals.Items.ContainsKey("Local"));
		Assert.Contains("Fires a fast beam", File.ReadAllText(DataFile));
		Assert.Equal(3, SavedKey());
		Assert.Equal("http://moregames.example/", Globals.MoreGamesInternalLink);
		Assert.NotNull(Globals.MoreGamesInternalImage);
		Assert.True(Shown("Text_OnScreenDebug"));
		Assert.Contains(log, Text("Text_OnScreenDebug"));
	}

	// Local data is used only when the saved key matches the server's and data.dat reads.
	[Theory]
	[InlineData(3, "saved", true)]
	[InlineData(2, "saved", false)]
	[InlineData(3, null, false)]
	[InlineData(3, "corrupt", false)]
	public void BootUsesLocalDataOnlyWhenUpToDateAndReadable(int key, string data, bool local)
	{
		// Packets without resource keys, the layout read by the Loading scene's controller.
		Save(key, data, false);
		Run("Loading", Loc + ServerFiles, "120");
		Assert.Equal("TitleMenu", Application.loadedLevelName);
		// Key 3 with a readable file gives Local and no Laser; key 2, a missing file or a corrupt
		// one give Laser and no Local, and data.dat then holds the server's text.
		Assert.Equal(local, Globals.Items.ContainsKey("Local"));
		Assert.Equal(!local, Globals.Items.ContainsKey("Laser"));
		Assert.Equal(3, SavedKey());
		Assert.Contains(local ? "Local|" : "Fires a fast beam", File.ReadAllText(DataFile));
	}

	// Outdated local data (key 2): the server's key 3 is kept only once its data is saved.
	[Theory]
	[InlineData("roboto_getCurrentVersionKey_LIVE.php", null, "ERROR CONNECTING TO THE SERVER", "Version Key download returned with error", 2)]
	[InlineData("roboto_getCurrentVersionKey_LIVE.php", "v3", "ERROR CONNECTING TO THE SERVER", "Version Key Data Parsed Unsuccessfully", 2)]
	[InlineData("roboto_getAmmo_LIVE.php", null, "ERROR DOWNLOADING DATA", "Entry: [roboto_getAmmo_LIVE.php,] Downloaded unsuccessfully", 2)]
	[InlineData("roboto_getGizmos_LIVE.php", "Magnet|Magnet|x|ten|1|1|1.0\n", "ERROR PARSING SERVER DATA", "Error Parsing Data", 3)]
	[InlineData("moregames.png", null, "ERROR DOWNLOADING DATA", "moregames.png Downloaded unsuccessfully", 3)]
	public void BootServerFailuresStopWithTheirMessage(string file, string content, string message, string log, int key)
	{
		// Key 2 marks the local data as outdated, so every case goes to the server.
		Save(2, "saved", false);
		Run("Loading", Loc + Server(file, content), "120");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.True(Shown("FailureNotification"));
		Assert.False(Shown("LoadingScreen"));
		Assert.Contains(message, Text("Text_FailureMsg"));
		Assert.True(Logged(log));
		// Expected key: 2 when the version key or the ammo file fails; 3 when the gizmo row with
		// ten in place of a number fails to parse, or when the image is missing.
		Assert.Equal(key, SavedKey());
	}

	// The timeout shows while a request is open and keeps the loading screen up; the error when
	// the server drops the request 3 s later replaces its message and dismisses the loading screen.
	[Fact]
	public void BootTimeoutKeepsLoadingUpAndItsMessage()
	{
		using TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		// Port 0 takes a free port; the single accepted connection is held for 3 s with no reply,
		// then the listener stops.
		listener.Start();
		Task held = Task.Run(async () =>
		{
			using (TcpClient c = await listener.AcceptTcpClientAsync())
			{
				await Task.Delay(3000);
				listener.Stop();
			}
		});
		// One attempt with a timeout length of 1 and two steps: enough for the timeout message
		// while the connection is still held.
		Run("Loading", Loc + "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/", "WebDataController.NumberOfDownloadAttempts=1", "WebDataController.LengthUntilTimeOut=1", "2");
		Assert.False(held.IsCompleted);
		Assert.True(Shown("FailureNotification"));
		Assert.True(Shown("LoadingScreen"));
		Assert.StartsWith("INITIALIZATION IS TAKING LONGER", Text("Text_FailureMsg"));
		// Sixty more steps outlast the 3 s hold, so the request has failed by the checks below.
		Do("60");
		Assert.True(held.IsCompleted);
		Assert.True(Logged("Version Key download returned with error"));
		Assert.False(Shown("LoadingScreen"));
		Assert.StartsWith("THERE WAS AN ERROR CONNECTING TO THE SERVER", Text("Text_FailureMsg"));
		Do("press:Jump");
		Assert.True(Host.QuitRequested);
	}

	[Theory]
	[InlineData(null, "")]
	[InlineData("corrupt", "de-DE")]
	public void DataSceneFallsBackToBundledInitialData(string data, string culture)
	{
		// Key 3 matches the server, but data.dat is missing or corrupt and the device is offline,
		// so the bundled data loads in either culture and Local never appears.
		CultureInfo.CurrentCulture = new CultureInfo(culture);
		Save(3, data, true);
		Run("Application.internetReachability=NotReachable", "Data", "2");
		Assert.Equal("LASER", Globals.Items["Laser"].Name);
		Assert.Equal(0.15f, Globals.DropChance["TempInventory"]);
		Assert.Equal(45, Globals.WorldGoldGearRequirement["LevelSelect_W3"]);
		Assert.False(Globals.Items.ContainsKey("Local"));
	}
}
