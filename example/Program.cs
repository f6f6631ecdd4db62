// The start: does Unity's part for the game's scripts. It builds the named scene as its scene file
// would (Scenes.cs), runs frames, and feeds the input, GUI taps and messages that the player and
// the rest of the game would send.
//
//   dotnet run --project example -- [SETTING ...] SCENE [STEP ...]
//
// SETTING  Type.member=value, set before the scene loads (Application.platform=IPhonePlayer).
// STEP     N                    run N frames
//          Object.field=value   set a component field; before the first frame step, as the
//                               inspector does, before the scene wakes
//          Object.Method[(arg)] send that message (arg: number, true/false, an object's name, text);
//                               with several arguments, call that method
//          press:B / release:B  hold or let go input button B, then run a frame
//          key:K                press key K for one frame
//          click:Object         tap the GUI control on that object
//          dump                 print the active objects, PlayerPrefs, Globals and the audio listener
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Reset();
		Run(args);
		// Closing the game saves PlayerPrefs, as Unity does on quit.
		PlayerPrefs.Save();
		if (args.LastOrDefault() != "dump")
			Dump();
	}

	public static void Run(params string[] args)
	{
		Host.SceneBuilder = Scenes.Build;
		int i = 0;
		for (; i < args.Length && args[i].Contains('='); i++)
			Host.Set(args[i].Substring(0, args[i].IndexOf('=')), args[i].Substring(args[i].IndexOf('=') + 1));
		if (i == args.Length)
			throw new ArgumentException("No scene given: dotnet run --project example -- [SETTING ...] SCENE [STEP ...]");
		int inspector = i + 1;
		while (inspector < args.Length && args[inspector].IndexOf('=') > 0 && !args[inspector].Substring(0, args[inspector].IndexOf('=')).Contains(':'))
			inspector++;
		Scenes.Inspector = args.Skip(i + 1).Take(inspector - i - 1).ToList();
		Host.LoadScene(args[i]);
		foreach (string step in args.Skip(inspector))
			Do(step);
	}

	public static void Do(string step)
	{
		if (Host.QuitRequested)
			return;
		if (int.TryParse(step, out int frames))
			Host.Step(frames);
		else if (step == "dump")
			Dump();
		else if (step.StartsWith("press:"))
			Input(() => Host.Press(step.Substring(6)));
		else if (step.StartsWith("release:"))
			Input(() => Host.Release(step.Substring(8)));
		else if (step.StartsWith("key:"))
			Input(() => Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), step.Substring(4), true)));
		else if (step.StartsWith("click:"))
		{
			UIControl control = Find(step.Substring(6)).GetComponent<UIControl>();
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
			control.OnInput(ref ptr);
			ptr.evt = POINTER_INFO.INPUT_EVENT.RELEASE;
			control.OnInput(ref ptr);
		}
		else if (step.Contains('='))
			SetField(step.Substring(0, step.IndexOf('=')), step.Substring(step.IndexOf('=') + 1));
		else
			Send(step);
	}

	static void Input(Action feed)
	{
		feed();
		Host.Step(1);
	}

	// An object by name, or by a path of names separated by '/'.
	public static GameObject Find(string path)
	{
		string[] parts = path.Split(new[] { '/' }, 2);
		GameObject root = Host.Objects.FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy)
			?? Host.Objects.FirstOrDefault(g => g.name == parts[0]);
		if (root == null)
			throw new ArgumentException("No object named " + parts[0]);
		return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
	}

	// Object.field=value: the first component of that object with such a field or property.
	public static void SetField(string target, string value)
	{
		int dot = target.LastIndexOf('.');
		GameObject go = Find(target.Substring(0, dot));
		string member = target.Substring(dot + 1);
		foreach (Component c in go.GetComponents<Component>())
		{
			FieldInfo f = c.GetType().GetField(member);
			PropertyInfo p = c.GetType().GetProperty(member);
			if (f != null)
				f.SetValue(c, Value(value, f.FieldType));
			else if (p != null && p.CanWrite)
				p.SetValue(c, Value(value, p.PropertyType));
			else
				continue;
			return;
		}
		throw new ArgumentException(go.name + " has no field " + member);
	}

	static void Send(string step)
	{
		int open = step.IndexOf('(');
		string call = open < 0 ? step : step.Substring(0, open);
		int dot = call.LastIndexOf('.');
		GameObject go = Find(call.Substring(0, dot));
		string method = call.Substring(dot + 1);
		if (open < 0)
		{
			go.SendMessage(method);
			return;
		}
		string[] args = step.Substring(open + 1, step.Length - open - 2).Split(',');
		if (args.Length == 1)
		{
			go.SendMessage(method, Argument(args[0], method.StartsWith("OnCollision")));
			return;
		}
		// A call with several arguments, such as a tutorial trigger's TutorialPopUp(title, text,
		// text, image), goes straight to the method; a Material argument is made by that name.
		foreach (Component c in go.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethod(method);
			if (m != null && m.GetParameters().Length == args.Length)
			{
				m.Invoke(c, m.GetParameters().Select((p, i) => p.ParameterType == typeof(Material) ? new Material { name = args[i] } : Value(args[i], p.ParameterType)).ToArray());
				return;
			}
		}
		throw new ArgumentException(go.name + " has no method " + method + " with " + args.Length + " arguments");
	}

	// A message's argument: a number, true/false, an object (as its Collider, or as a Collision for
	// OnCollision*), or text.
	static object Argument(string arg, bool collision)
	{
		if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
			return i;
		if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			return f;
		if (bool.TryParse(arg, out bool b))
			return b;
		GameObject go = Host.Objects.FirstOrDefault(g => g.name == arg);
		if (go == null)
			return arg;
		return collision ? new Collision(go) : (object)go.GetComponent<Collider>() ?? go;
	}

	static object Value(string value, Type type)
	{
		if (type == typeof(GameObject))
			return Find(value);
		if (typeof(Component).IsAssignableFrom(type))
			return Find(value).GetComponent(type);
		if (type == typeof(Vector3))
		{
			float[] xyz = value.Trim('(', ')').Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		if (type.IsEnum)
			return Enum.Parse(type, value, true);
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	// The active objects with what a player would see of them, then PlayerPrefs, Globals and the
	// listener's volume and pause.
	public static void Dump()
	{
		Console.WriteLine("== Scene " + Application.loadedLevelName + ", frame " + Host.FrameCount + ", time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (GameObject go in Host.Objects.Where(g => g.activeInHierarchy))
		{
			List<string> shown = new List<string>();
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is SpriteText text)
					shown.Add("text \"" + text.Text.Replace("\n", "\\n") + "\"");
				if (c is UIStateToggleBtn toggle)
					shown.Add("state " + toggle.StateNum);
				if (c is UISlider slider)
					shown.Add("value " + slider.Value.ToString(CultureInfo.InvariantCulture));
				if (c is UIControl control && !control.controlIsEnabled)
					shown.Add("disabled");
				if (c is UIPanelManager manager && manager.CurrentPanel != null)
					shown.Add("showing " + manager.CurrentPanel.name);
				if (c is Renderer r && r.material.color.a != 1f)
					shown.Add("alpha " + Number(r.material.color.a));
				if (c is Camera cam)
					shown.Add(cam.orthographic ? "size " + Number(cam.orthographicSize) : "fov " + Number(cam.fieldOfView));
				if (c is Rigidbody body && body.velocity != new Vector3(0, 0, 0))
					shown.Add("velocity " + body.velocity);
				if (c is Collider collider)
					foreach (Collider other in Host.Objects.Where(g => g != go && g.activeInHierarchy).Select(g => g.GetComponent<Collider>()).Where(o => o != null && Physics.GetIgnoreCollision(collider, o)))
						shown.Add("ignores collisions with " + other.name);
			}
			if (Scenes.Placed.TryGetValue(go, out Vector3[] placed))
			{
				if (placed[0] != go.transform.position)
					shown.Add("at " + go.transform.position);
				if (placed[1] != go.transform.localEulerAngles)
					shown.Add("rotated " + go.transform.localEulerAngles);
				if (placed[2] != go.transform.localScale)
					shown.Add("scale " + go.transform.localScale);
			}
			Console.WriteLine("  " + Path(go) + (shown.Count > 0 ? ": " + string.Join(", ", shown) : ""));
		}
		Console.WriteLine("== PlayerPrefs");
		Console.WriteLine("  " + string.Join(", ", PlayerPrefs.All.Select(e => e.Key + "=" + Convert.ToString(e.Value, CultureInfo.InvariantCulture))));
		Console.WriteLine("== Globals");
		foreach (KeyValuePair<string, ItemInfo> item in Globals.Items)
			Console.WriteLine("  Items[" + item.Key + "] " + item.Value);
		Console.WriteLine("  WorldGoldGearRequirement " + string.Join(", ", Globals.WorldGoldGearRequirement.Select(e => e.Key + "=" + e.Value)));
		Console.WriteLine("  DropChance " + string.Join(", ", Globals.DropChance.Select(e => e.Key + "=" + e.Value.ToString(CultureInfo.InvariantCulture))));
		Console.WriteLine("  MoreGamesInternalLink " + Globals.MoreGamesInternalLink + ", MoreGamesInternalImage " + (Globals.MoreGamesInternalImage == null ? "none" : Globals.MoreGamesInternalImage.width + "x" + Globals.MoreGamesInternalImage.height));
		Console.WriteLine("  WorldMap " + Globals.WorldMap + ", " + string.Join(", ", new[] { "QueuedScene", "QueuedSceneName", "PrevScene", "PrevSceneName" }.Select(k => k + "=" + Globals.GetString(k, ""))));
		Console.WriteLine("== AudioListener");
		Console.WriteLine("  volume " + Number(AudioListener.volume) + ", pause " + AudioListener.pause);
	}

	static string Number(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static string Path(GameObject go)
	{
		return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
	}
}
