using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the engine's and the game's statics: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts afresh: every static back to its start value, PlayerPrefs and saved files in a
// folder of its own, a fixed random seed, and the example's scenes.
public abstract class GameTest : IDisposable
{
	protected readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	protected GameTest()
	{
		Host.Reset();
		Application.persistentDataPath = Dir;
		Host.Seed(1);
		Host.SceneBuilder = Scenes.Build;
	}

	public void Dispose()
	{
		CultureInfo.CurrentCulture = culture;
		if (Directory.Exists(Dir))
			Directory.Delete(Dir, true);
	}

	// The data server's files, read from disk.
	protected static string ServerFiles
	{
		get
		{
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.slnx")))
				dir = dir.Parent;
			return new Uri(Path.Combine(dir.FullName, "stubs", "server") + "/").AbsoluteUri;
		}
	}

	protected static void Run(params string[] args) { Program.Run(args); }

	protected static void Do(params string[] steps)
	{
		foreach (string step in steps)
			Program.Do(step);
	}

	protected static GameObject Obj(string name) { return Program.Find(name); }
	protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<SpriteText>(name).Text; }
	protected static bool Shown(string name) { return Obj(name).activeInHierarchy; }
	protected static bool Called(string start) { return Host.Calls.Any(c => c.StartsWith(start)); }
	protected static bool Logged(string part) { return Host.Logs.Any(l => l.Contains(part)); }
}
