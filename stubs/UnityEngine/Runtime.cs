// Stand-in for the Unity engine's runtime services: time, random numbers, saved preferences, the
// application and device settings (set by the host), input fed by the host, the log, resources,
// downloads (WWW, a real GET) and pings (a real ICMP echo).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static float delta;
		public static float timeScale = 1f;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return delta; } }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random();
		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
	}

	// Typed values kept in a file in persistentDataPath: read on first use, written on Save and on quit.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Store
		{
			get
			{
				if (store != null)
					return store;
				store = new Dictionary<string, object>();
				// Values live in a JSON file as a type tag plus invariant-culture text for each
				// key, read once on first access; Unity keeps PlayerPrefs in a platform store such
				// as the registry or a preferences file instead.
				if (File.Exists(FilePath))
					foreach (KeyValuePair<string, string[]> e in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)))
						store[e.Key] = e.Value[0] == "int" ? int.Parse(e.Value[1], CultureInfo.InvariantCulture)
							: e.Value[0] == "float" ? float.Parse(e.Value[1], CultureInfo.InvariantCulture) : (object)e.Value[1];
				return store;
			}
		}

		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetString(string key, string value) { Store[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteAll() { Store.Clear(); }

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Store.ToDictionary(e => e.Key,
				e => new[] { e.Value is int ? "int" : e.Value is float ? "float" : "string", Convert.ToString(e.Value, CultureInfo.InvariantCulture) })));
		}

		// What the host prints: every key with its value, in key order.
		public static IEnumerable<KeyValuePair<string, object>> All { get { return Store.OrderBy(e => e.Key, StringComparer.Ordinal); } }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android, IPhonePlayer, WP8Player, OSXWebPlayer, WindowsWebPlayer, MetroPlayerARM }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// Host settings.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Assembly-CSharp");

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			// Settable here, unlike Unity, where persistentDataPath is read-only; reading it also
			// creates the folder.
			set { dataPath = value; }
		}

		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate = -1;

		// The scene loads at the start of the next frame.
		public static void LoadLevel(string name)
		{
			Host.levelToLoad = name;
		}

		public static void Quit()
		{
			// Nothing closes: the call is recorded, prefs are saved and QuitRequested is raised,
			// whereas Unity's Quit ends the player.
			Host.Record("Application.Quit");
			PlayerPrefs.Save();
			Host.QuitRequested = true;
		}

		/// <summary>
		/// Only recorded; Unity's OpenURL hands the URL to the system browser.
		/// </summary>
		public static void OpenURL(string url) { Host.Record("Application.OpenURL " + url); }
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Generic Android Phone";
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public enum iPhoneGeneration { Unknown, iPad1Gen, iPad2Gen }

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation = iPhoneGeneration.Unknown;
	}

	public enum KeyCode { None, Escape, Menu, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, D, I, U }

	// Buttons and keys as the host feeds them (Host.Press, Host.Release, Host.Key).
	public static class Input
	{
		public static bool GetButton(string name) { return Host.held.Contains(name); }
		public static bool GetButtonDown(string name) { return Host.down.Contains(name); }
		public static bool GetButtonUp(string name) { return Host.up.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
		public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode key) && GetKeyDown(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Host.Log("Error: " + message); }
		public static void LogException(Exception e) { Host.Log("Exception: " + e); }
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			Host.ignored.Remove((b, a));
			if (ignore)
				Host.ignored.Add((a, b));
			else
				Host.ignored.Remove((a, b));
		}

		public static bool GetIgnoreCollision(Collider a, Collider b) { return Host.ignored.Contains((a, b)) || Host.ignored.Contains((b, a)); }
	}

	public static class Resources
	{
		// A text asset from Resources/<path>.txt beside the program; null when there is none.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	// A real GET: http and https through HttpClient, file:// from disk. The host waits for it
	// before the next frame, until the next invoke or timed wait is due, and the frame lasts as
	// long as it waited.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task<byte[]> download;
		string failure;

		public WWW(string url)
		{
			download = Fetch(url);
			Host.pending.Add(download);
		}

		async Task<byte[]> Fetch(string url)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					return await File.ReadAllBytesAsync(new Uri(url).LocalPath);
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					return await response.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e)
			{
				failure = e.InnerException?.Message ?? e.Message;
				return new byte[0];
			}
		}

		public bool isDone { get { return download.IsCompleted; } }
		public string error { get { return isDone ? failure : null; } }
		private byte[] bytes { get { return isDone ? download.Result : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public Texture2D texture { get { return Texture2D.Decode(bytes); } }
	}

	// A real ICMP echo; isDone once a reply came.
	public sealed class Ping
	{
		readonly Task<bool> reply;

		public Ping(string address)
		{
			reply = Send(address);
			Host.pending.Add(reply);
		}

		static async Task<bool> Send(string address)
		{
			try
			{
				using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
					return (await ping.SendPingAsync(address, 2000)).Status == System.Net.NetworkInformation.IPStatus.Success;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public bool isDone { get { return reply.IsCompleted && reply.Result; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped; Unity draws it above the field in the Inspector.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}
