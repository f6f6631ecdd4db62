// Stand-in for the Unity player: the host handle that Unity has no name for. It builds scenes
// through a registered builder, steps fixed frames (Start, Update, coroutines, invokes, end of
// frame), feeds input, sets the host settings and resets everything between runs. Only the example
// and the tests use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Host
	{
		// Builds the named scene's objects and returns its own name, or null for an unknown scene.
		public static Func<string, string> SceneBuilder;
		public static List<string> Logs = new List<string>();
		public static List<string> Calls = new List<string>();
		public static bool QuitRequested;
		public static int FrameCount;

		internal static List<GameObject> objects = new List<GameObject>();
		public static IEnumerable<GameObject> Objects { get { return objects; } }
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Task> pending = new List<Task>();
		internal static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> down = new HashSet<string>();
		internal static HashSet<string> up = new HashSet<string>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static List<Action> queuedInput = new List<Action>();
		internal static HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		internal static bool loading;
		internal static string levelToLoad;

		static readonly Dictionary<FieldInfo, object> startValues = new Dictionary<FieldInfo, object>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		// Prints a call made to a device or service stand-in and keeps it for inspection.
		public static void Record(string line)
		{
			Calls.Add(line);
			Console.WriteLine(line);
		}

		internal static void Log(string line)
		{
			Logs.Add(line);
			Console.WriteLine(line);
		}

		// Puts every static field of the engine, the stand-ins and the game back to its value at the
		// first Reset (collections that started empty start empty again), so a run or test starts afresh.
		public static void Reset()
		{
			Func<string, string> builder = SceneBuilder;
			foreach (FieldInfo f in GameTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
				if (!f.IsInitOnly && !f.IsLiteral && !startValues.ContainsKey(f))
					startValues[f] = f.GetValue(null);
			foreach (KeyValuePair<FieldInfo, object> start in startValues)
			{
				object value = start.Value;
				if (value is IEnumerable e && !(value is string) && !(value is Array) && !e.GetEnumerator().MoveNext())
					value = Activator.CreateInstance(value.GetType());
				start.Key.SetValue(null, value);
			}
			SceneBuilder = builder;
		}

		// The types of the engine stand-in and of every assembly built on it that the loaded ones
		// reference (the game's scripts load with the first of them).
		static IEnumerable<Type> GameTypes()
		{
			string stubs = typeof(Host).Assembly.GetName().Name;
			List<Assembly> found = AppDomain.CurrentDomain.GetAssemblies()
				.Where(a => a.GetReferencedAssemblies().Any(r => r.Name == stubs)).ToList();
			for (int i = 0; i < found.Count; i++)
				foreach (AssemblyName name in found[i].GetReferencedAssemblies())
					if (found.All(a => a.GetName().Name != name.Name) && Assembly.Load(name) is Assembly a
						&& a.GetReferencedAssemblies().Any(r => r.Name == stubs))
						found.Add(a);
			found.Add(typeof(Host).Assembly);
			return found.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters);
		}

		// Sets a public static field or property by name, e.g. ("Application.platform", "IPhonePlayer").
		public static void Set(string typeAndMember, string value)
		{
			int dot = typeAndMember.LastIndexOf('.');
			string typeName = typeAndMember.Substring(0, dot), member = typeAndMember.Substring(dot + 1);
			Type type = GameTypes().First(t => t.Name == typeName || t.FullName == typeName);
			const BindingFlags flags = BindingFlags.Static | BindingFlags.Public;
			FieldInfo field = type.GetField(member, flags);
			if (field != null)
				field.SetValue(null, Convert(value, field.FieldType));
			else
				type.GetProperty(member, flags).SetValue(null, Convert(value, type.GetProperty(member, flags).PropertyType));
		}

		public static void Seed(int seed) { Random.generator = new System.Random(seed); }

		public static void Press(string button) { queuedInput.Add(() => { if (held.Add(button)) down.Add(button); }); }
		public static void Release(string button) { queuedInput.Add(() => { if (held.Remove(button)) up.Add(button); }); }
		public static void Key(KeyCode key) { queuedInput.Add(() => keys.Add(key)); }

		// Builds a scene now, as the first scene of a run.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				Object.Destroy(go);
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			loading = true;
			string known;
			try
			{
				known = SceneBuilder?.Invoke(name);
			}
			finally
			{
				loading = false;
			}
			Application.loadedLevelName = known ?? name;
			Log(known == null ? "Scene " + name + " is unknown: loaded empty" : "Loaded scene " + known);
			foreach (GameObject go in objects.Where(g => g.activeInHierarchy).ToArray())
				if (go.activeInHierarchy)
					ActiveChanged(go, true);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		static void Frame()
		{
			if (levelToLoad != null)
			{
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene(name);
			}
			// A frame lasts 1/60 s, or as long as the downloads and pings in flight take to finish, but
			// no longer than until the next invoke or WaitForSeconds is due; those still running stay
			// in flight.
			double seconds = 1.0 / 60;
			if (pending.Count > 0)
			{
				double due = invokes.Select(inv => inv.time)
					.Concat(coroutines.Select(co => co.wait is WaitForSeconds w ? co.waitStart + w.seconds : double.MaxValue))
					.DefaultIfEmpty(double.MaxValue).Min();
				double wait = Time.timeScale > 0 ? Math.Clamp((due - Time.now) / Time.timeScale, 0, 60) : 60;
				Stopwatch watch = Stopwatch.StartNew();
				if (!Task.WaitAll(pending.ToArray(), TimeSpan.FromSeconds(wait)))
					seconds = Math.Max(seconds, wait);
				pending.RemoveAll(t => t.IsCompleted);
				seconds = Math.Max(seconds, watch.Elapsed.TotalSeconds);
			}
			FrameCount++;
			Time.delta = (float)(seconds * Time.timeScale);
			Time.now += Time.delta;
			foreach (Action input in queuedInput.ToArray())
				input();
			queuedInput.Clear();

			foreach (MonoBehaviour mb in Live().Where(b => !b.started).ToArray())
				if (IsLive(mb) && !mb.started)
				{
					mb.started = true;
					Call(mb, "Start", null, false);
				}
			foreach (MonoBehaviour mb in Live().Where(b => b.started).ToArray())
				if (IsLive(mb))
					Call(mb, "Update", null, false);
			RunCoroutines(false);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!inv.owner || !inv.owner.gameObject.activeInHierarchy)
					invokes.Remove(inv);
				else if (Time.now >= inv.time - 1e-6)
				{
					if (inv.repeat < 0)
						invokes.Remove(inv);
					else
						inv.time += inv.repeat;
					Call(inv.owner, inv.method, null, false);
				}
			}
			RunCoroutines(true);
			keys.Clear();
			down.Clear();
			up.Clear();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(IsLive);
		}

		static bool IsLive(MonoBehaviour mb) { return mb && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

		// First activation wakes a component (Awake, then UnityScript's Main); every activation
		// enables it. Deactivation disables it and stops its coroutines and invokes.
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (loading)
				return;
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy && nowActive)
					return;
				if (nowActive)
					Activate(c);
				else if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
					Call(mb, "OnDisable", null, false);
			}
			if (!nowActive)
				foreach (Coroutine co in coroutines.Where(co => co.owner.gameObject == go).ToArray())
					Finish(co);
		}

		internal static void Activate(Component c)
		{
			if (!(c is MonoBehaviour mb) || !mb)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
				Call(mb, "Main", null, false);
			}
			if (mb && mb.enabled && mb.gameObject.activeInHierarchy)
				Call(mb, "OnEnable", null, false);
		}

		// Calls a message by name, public or not; a method without the parameter also receives it.
		// A method returning IEnumerator starts as a coroutine. Returns whether a method was found.
		internal static bool Call(Component target, string name, object value, bool hasValue)
		{
			MethodInfo m = Method(target.GetType(), name, hasValue);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				object result = m.Invoke(target, ps.Length == 0 ? null : new[] { Convert(value, ps[0].ParameterType) });
				if (result is IEnumerator routine && target is MonoBehaviour mb)
					mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static MethodInfo Method(Type type, string name, bool hasValue)
		{
			if (methods.TryGetValue((type, name, hasValue), out MethodInfo found))
				return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod)
					{
						int n = m.GetParameters().Length;
						if (n == 0 && none == null)
							none = m;
						if (n == 1 && one == null)
							one = m;
					}
			return methods[(type, name, hasValue)] = hasValue ? one ?? none : none;
		}

		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return value is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, value);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs a coroutine up to its next yield that has to wait; a yielded IEnumerator runs nested.
		static void Advance(Coroutine co)
		{
			while (true)
			{
				if (!co.owner || !co.owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(co);
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = top.Current;
				co.waitFrame = FrameCount;
				co.waitStart = Time.now;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			bool moved = true;
			for (int pass = 0; moved && pass < 20; pass++)
			{
				moved = false;
				foreach (Coroutine co in coroutines.ToArray())
					if (!co.done && Ready(co, endOfFrame))
					{
						Advance(co);
						moved = true;
					}
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			bool later = co.waitFrame < FrameCount;
			switch (co.wait)
			{
				case WaitForEndOfFrame _:
					return endOfFrame;
				case WaitForSeconds w:
					return later && !endOfFrame && Time.now >= co.waitStart + w.seconds - 1e-6;
				case Coroutine inner:
					return inner.done;
				case WWW www:
					return www.isDone;
				default:
					return later && !endOfFrame;
			}
		}

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public float repeat;

			public Invocation(MonoBehaviour owner, string method, double time, float repeat)
			{
				this.owner = owner;
				this.method = method;
				this.time = time;
				this.repeat = repeat;
			}
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal double waitStart;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
