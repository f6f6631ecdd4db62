// The game's scenes, built as their scene files would be: one object per controller, and for every
// public field of an engine, GUI or game component type, a GameObject or an asset, an object named
// after the field holding it, wired in; then the few things the code finds by name and the
// inspector values it needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Build is installed as Host's scene builder. Program.Run fills Inspector before loading a scene,
/// and Build applies then clears those steps. Program.Dump compares objects against the Placed
/// snapshot to show what has moved since the scene was built.
/// </summary>
public static class Scenes
{
	// The local data server (README).
	public const string Server = "http://127.0.0.1:8000/";
	/// <summary>
	/// These are "Object.field=value" steps from the command line. Build applies them only after
	/// the scene's objects exist and are wired, then empties the list so a later scene load does
	/// not reapply them.
	/// </summary>
	public static List<string> Inspector = new List<string>();
	// Where the scene put each object: position, rotation and scale.
	public static Dictionary<GameObject, Vector3[]> Placed = new Dictionary<GameObject, Vector3[]>();

	// Array sizes: enough elements for the indexes the code uses.
	static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
	{
		{ "HealthBars", 5 }, { "HealthBarsSliders", 5 }, { "LevelDoorSpawnPoints", 10 }, { "ListOfBonuses", 6 },
		{ "TextureArray", 4 }, { "ChanceSounds", 2 }, { "Items", 2 }, { "Guns", 5 },
	};

	/// <summary>
	/// Returns the scene's proper name, or null when the name is unknown. Names match without
	/// regard to case, so "level2-3" builds and returns "Level2-3", and "levelselect_w2" builds
	/// Hub(2) and returns "LevelSelect_W2".
	/// </summary>
	public static string Build(string name)
	{
		Match level = Regex.Match(name, @"^level(\d+)-(\d+)$", RegexOptions.IgnoreCase);
		// Only worlds 0 to 3 match, so "LevelSelect_W4" falls through to null. The level pattern
		// takes any digits.
		Match hub = Regex.Match(name, @"^levelselect_w([0-3])$", RegexOptions.IgnoreCase);
		string known = null;
		MonoBehaviour download = null;
		switch (name.ToLowerInvariant())
		{
			case "loading":
				download = Add<WebDataController>(c => c.FileLocation = Server);
				// Add has already wired this field with a new active object, so it must be hidden
				// here, as the scene file starts it.
				Hide(((WebDataController)download).FailureNotification);
				known = "Loading";
				break;
			case "data":
				download = Add<NewWebDataController>(c => c.FileLocation = Server);
				known = "Data";
				break;
			case "titlemenu":
				known = TitleMenu();
				break;
			case "levelsplash":
				Add<LevelSplashName>();
				Add<LevelSplashLoader>();
				known = "LevelSplash";
				break;
			case "chancebox":
				known = ChanceBox();
				break;
			case "skate shop":
				known = Shop();
				break;
			case "admob":
				// Stands in for the splash off Fire TV; the ad service shows nothing.
				Add<LevelSplashLoader>();
				known = "AdMob";
				break;
		}
		if (hub.Success)
			known = Hub(int.Parse(hub.Groups[1].Value));
		if (level.Success)
			known = Level("Level" + level.Groups[1].Value + "-" + level.Groups[2].Value);
		// An unknown name returns before the inspector steps run, leaving them in the list.
		if (known == null)
			return null;
		foreach (string step in Inspector)
			Program.SetField(step.Substring(0, step.IndexOf('=')), step.Substring(step.IndexOf('=') + 1));
		Inspector.Clear();
		// Only the Loading and Data scenes set a download controller. The test uses Unity's object
		// truth, so a destroyed controller also counts as none.
		if (download)
			StaticItems(download);
		// The snapshot is taken after the inspector steps, so Dump reports only changes made by
		// frames that run afterwards.
		Placed = Host.Objects.ToDictionary(g => g, g => new[] { g.transform.position, g.transform.localEulerAngles, g.transform.localScale });
		return known;
	}

	// The two static items, an image and a link, from the data server at FileLocation.
	static void StaticItems(MonoBehaviour controller)
	{
		// The fields are read by reflection because the two download controller types are
		// unrelated but share these field names. Items must have at least two elements, which the
		// "Items" entry in Sizes provides.
		string server = (string)controller.GetType().GetField("FileLocation").GetValue(controller);
		Array items = (Array)controller.GetType().GetField("Items").GetValue(controller);
		Set(items.GetValue(0), "FileAddress", server + "moregames.png");
		// The IMAGE value is parsed from the element's own Type field type. The second item keeps
		// its default Type.
		Set(items.GetValue(0), "Type", Enum.Parse(items.GetValue(0).GetType().GetField("Type").FieldType, "IMAGE"));
		Set(items.GetValue(1), "FileAddress", server + "moregames.txt");
	}

	static string TitleMenu()
	{
		MainCamera();
		GameObject services = Obj("Services");
		services.AddComponent<UpsightController>();
		services.AddComponent<UpsightEventListener>();
		TitleScreenController title = Add<TitleScreenController>(t =>
		{
			t.PingAddress = "127.0.0.1";
			t.positions = new[] { new Vector3(0, 0, 0), new Vector3(-400, 0, 0), new Vector3(-800, 0, 0), new Vector3(-1200, 0, 0) };
			t.CharactersBothDown = "BothDown";
			t.CharactersBothUp = "BothUp";
			t.CharactersGirlDown = "GirlDown";
			t.CharactersGirlUp = "GirlUp";
		});
		title.gameObject.AddComponent<UIControllerFocus>();
		// Moving the message under the no-connection screen means hiding that screen also hides
		// the message.
		title.Text_NetworkErrorMsg.transform.parent = title.NoInternetConnectionScreen.transform;
		Hide(title.NoInternetConnectionScreen, title.LoadingIcon);
		Panels(title.PanelManager, "Main Panel", "Main Panel Console", "Player Stats Panel", "Option Panel", "Extras Panel", "Tutorial Panel", "Credits Panel", "MoreGames Panel", "You Sure Panel");
		Panels(title.ExtrasPanelManager, "Main Panel", "Back Panel");
		foreach (string setting in new[] { "MusicVolume", "CameraDistance" })
		{
			SettingIndicator indicator = Add<SettingIndicator>(i =>
			{
				i.Setting = setting;
				// Both indicators get six steps. SettingIndicator shows only the step at its
				// computed index: MusicVolume 0.6 gives 0.6/0.2 = 3, then +0.5 truncates to index
				// 3. CameraDistance 0.95 gives index 1, so its steps 3 to 5 are never shown.
				i.Steps = Enumerable.Range(0, 6).Select(n => Obj(setting + " Step" + n)).ToArray();
			}, setting + " Indicator");
			indicator.transform.parent = title.transform;
		}
		Targets(title);
		return "TitleMenu";
	}

	static string Hub(int world)
	{
		MainCamera();
		Services();
		GameObject player = Player();
		Add<LevelManager>();
		LevelSelectController hub = Add<LevelSelectController>(h =>
		{
			// Neighbours are clamped at the ends. World 0's previous world and world 3's next
			// world are the hub itself.
			h.PrevWorld = "LevelSelect_W" + Math.Max(world - 1, 0);
			h.NextWorld = "LevelSelect_W" + Math.Min(world + 1, 3);
			h.player = player;
		});
		Hide(hub.QuitScreen);
		// Sizes makes ten door points, placed at x = 10, 20, ... 100. The two spawn points below
		// sit outside that range on either side.
		for (int i = 0; i < hub.LevelDoorSpawnPoints.Length; i++)
			hub.LevelDoorSpawnPoints[i].position = new Vector3(10 * (i + 1), 0, 0);
		hub.spawnPointA.transform.position = new Vector3(-5, 0, 0);
		hub.spawnPointB.transform.position = new Vector3(200, 0, 0);
		Panels(hub.PanelManager, "Main Panel", "Tutorial Panel", "Pause Panel", "Pause Panel Console");
		Targets(hub);
		return "LevelSelect_W" + world;
	}

	static string Level(string name)
	{
		GameObject camera = MainCamera();
		Obj("OutroScreen").transform.parent = camera.transform;
		Services();
		Obj("Enemies");
		GameObject player = Player();
		player.transform.position = new Vector3(0, 2, 0);
		Add<LevelManager>();
		LevelController level = Add<LevelController>(l =>
		{
			l.AnimIntro = new AnimationClip { name = "Intro", length = 1.5f };
			// The screen is set inside the inspector action, which runs before Wire. Wire then
			// sees the field is filled and leaves it alone.
			l.TutorialScreen = Add<TutorialPopUpScreen>(null, "LevelController.TutorialScreen");
		});
		Hide(level.QuitScreen, level.FadeObj, level.ScreenShotContainer, level.ShareScreenShotButton);
		// The limits are set before any frame runs, so LevelTimer.Start copies them into its
		// countdown.
		level.Timer.AddComponent<LevelTimer>().TimeLimit = 120;
		level.EmergencyTimer.AddComponent<LevelTimer>().TimeLimit = 150;
		// Both arrays have five entries from Sizes, and each slider is parented to the health bar
		// with the same index.
		for (int i = 0; i < level.HealthBars.Length; i++)
			level.HealthBarsSliders[i].transform.parent = level.HealthBars[i].transform;
		Panels(level.PanelManager, "Intro Panel", "Main Panel", "Tutorial Panel", "Pause Panel", "Pause Panel Console", "Game Over Panel");
		Targets(level);
		Add<CloudPlatform>().gameObject.AddComponent<Collider>();
		CoinCounter coins = Add<CoinCounter>();
		coins.Display.Text = "0";
		coins.gameObject.AddComponent<Animation>();
		Add<CollideNoise>().gameObject.AddComponent<AudioSource>();
		GameObject shot = Obj("Shot");
		shot.tag = "PlayerProjectile";
		shot.AddComponent<Collider>();
		Add<Conveyer>();
		// Each culling trigger gets two child crates, named from the trigger's object, for example
		// "CullingTrigger Crate1".
		foreach (MonoBehaviour trigger in new MonoBehaviour[] { Add<CullingTrigger>(), Add<CullingTriggerNoExit>() })
			for (int i = 1; i <= 2; i++)
				Obj(trigger.name + " Crate" + i).transform.parent = trigger.transform;
		Add<DetectPlayer>().gameObject.AddComponent<AudioSource>();
		MagnetBase magnet = Add<MagnetBase>();
		Add<MagnetCollider>(m => m.MagnetAnchor = magnet.transform);
		Add<TutorialScreen>();
		Add<LoadingIndicator>();
		Add<DeviceCheck>();
		Add<DeviceFOV>(d => d.GUICamera = Obj("DeviceFOV.GUICamera").AddComponent<Camera>());
		Add<DeviceFilter>();
		Add<ConsleMode>();
		Add<LocalizeText>(t => t.StringID = "PLAY");
		Add<LocalizeHideAsian>();
		return name;
	}

	static string ChanceBox()
	{
		MainCamera();
		Services();
		ChanceBoxController box = Add<ChanceBoxController>();
		box.gameObject.AddComponent<AudioSource>();
		// The roll button sits on the box's own object and invokes its Roll method.
		UIButton roll = box.gameObject.AddComponent<UIButton>();
		roll.scriptWithMethodToInvoke = box.gameObject;
		roll.methodToInvoke = "Roll";
		// ListOfBonuses has six objects from Sizes, and all of them start hidden.
		Hide(box.ListOfBonuses);
		Hide(box.ReviewPrompt);
		return "ChanceBox";
	}

	// The shop's way out, and its list: an entry per item it can sell, named by the item's key;
	// entries with no item data remove themselves.
	static string Shop()
	{
		MainCamera();
		UIButton exit = Obj("Button_ExitShop").AddComponent<UIButton>();
		exit.scriptWithMethodToInvoke = Add<SkateShopController>().gameObject;
		exit.methodToInvoke = "ExitShop";
		UIScrollList list = Obj("ItemList").AddComponent<UIScrollList>();
		foreach (string key in new[] { "Laser", "Shotgun", "DoubleLaser", "Bazooka", "Magnet", "Shield", "PermanentMagnet", "MysteryBox" })
		{
			GameObject entry = Obj(key);
			entry.transform.parent = list.transform;
			entry.AddComponent<UIListItem>();
			CheckIfInfoForNewItemIsAvailable check = entry.AddComponent<CheckIfInfoForNewItemIsAvailable>();
			check.ListManager = list;
		}
		// The name is returned in upper case, and the switch reaches it through the lower-case
		// "skate shop".
		return "SKATE SHOP";
	}

	// Objects the scene holds hidden until the code shows them.
	static void Hide(params GameObject[] objects)
	{
		foreach (GameObject go in objects)
			go.SetActive(false);
	}

	static GameObject MainCamera()
	{
		// The tag is what lets the code find this object as Unity's main camera.
		GameObject camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		return camera;
	}

	// The device and service managers a scene holds.
	static void Services()
	{
		GameObject services = Obj("Services");
		services.AddComponent<EveryPlayController>();
		services.AddComponent<UnityAnalyticsIntegration>();
	}

	static GameObject Player()
	{
		// Add<PlayerControl> below finds this same object by its name, so the control ends up
		// beside the tag, collider and rigidbody. LevelManager.Awake also looks the object up as
		// "Player". Wire gives Guns five objects, one for each Wep id.
		GameObject player = Obj("Player");
		player.tag = "Player";
		player.AddComponent<Collider>();
		player.AddComponent<Rigidbody>();
		Add<PlayerControl>(null, "Player");
		return player;
	}

	// A panel manager starts showing its first panel only.
	static void Panels(UIPanelManager manager, params string[] names)
	{
		foreach (string name in names)
		{
			// Panels are always new objects, so managers that use the same panel name, such as
			// "Main Panel", get separate panels.
			GameObject panel = new GameObject(name);
			panel.AddComponent<UIPanelBase>();
			panel.transform.parent = manager.transform;
		}
		manager.BringIn(names[0]);
	}

	// Each button and toggle of a controller calls the controller's method for it: the first of
	// the names listed for a word in the field's name, or GunSelect_ and the gun's name.
	static readonly string[][] Methods =
	{
		new[] { "Resume", "Resume" }, new[] { "Pause", "Pause" }, new[] { "Play", "Play" }, new[] { "Joystick", "JoystickToggle" },
		new[] { "Controls", "ControlsVisibleToggle", "ControlsVisible" }, new[] { "Effect", "EffectsToggle", "EffectQuality" },
		new[] { "Sound", "SoundToggle" }, new[] { "Upsight", "ShowUpsightMoreGames" },
	};

	/// <summary>
	/// For each public UIControl field, the first Methods row whose word appears in the field name
	/// is used, and its first method that exists on the controller is chosen. A field named with
	/// "Sound" gets SoundToggle. Without a matching row, the field name loses its first seven
	/// characters and any trailing 'E' and 'C' letters, then gets "GunSelect_" in front: "ShotgunE"
	/// after the prefix becomes "GunSelect_Shotgun".
	/// </summary>
	static void Targets(MonoBehaviour controller)
	{
		foreach (FieldInfo f in controller.GetType().GetFields().Where(f => typeof(UIControl).IsAssignableFrom(f.FieldType)))
		{
			string[] words = Methods.FirstOrDefault(m => f.Name.Contains(m[0]));
			IEnumerable<string> names = words != null ? words.Skip(1) : new[] { "GunSelect_" + f.Name.Substring(7).TrimEnd('E', 'C') };
			UIControl control = (UIControl)f.GetValue(controller);
			control.scriptWithMethodToInvoke = controller.gameObject;
			control.methodToInvoke = names.First(m => controller.GetType().GetMethod(m) != null);
		}
	}

	/// <summary>
	/// An existing object of that name, and an existing component of T on it, are reused. The
	/// inspector action runs before wiring, so any field it fills is kept.
	/// </summary>
	public static T Add<T>(Action<T> inspector = null, string name = null) where T : Component
	{
		GameObject go = Obj(name ?? typeof(T).Name);
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		inspector?.Invoke(c);
		Wire(c);
		return c;
	}

	// An object of this scene by name, or a new one.
	static GameObject Obj(string name)
	{
		// The first object with that name is returned, whether it is active or not.
		return Host.Objects.FirstOrDefault(g => g.name == name) ?? new GameObject(name);
	}

	static void Wire(object target)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object current = f.GetValue(target);
			// Wiring skips non-empty arrays, Unity objects that are set and alive, and fields of
			// types that cannot be wired, so fields already filled keep their values.
			if (current is Array a && a.Length > 0 || current is Object o && o || t.IsArray && !Wirable(t.GetElementType()) || !t.IsArray && !Wirable(t))
				continue;
			if (t.IsArray)
			{
				// Sizes is keyed by field name alone, on any type. Elements are named from the
				// field and their index, for example HealthBars0 to HealthBars4.
				Array array = Array.CreateInstance(t.GetElementType(), Sizes.TryGetValue(f.Name, out int n) ? n : 1);
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Make(t.GetElementType(), f.Name + i), i);
				f.SetValue(target, array);
			}
			else
				f.SetValue(target, Make(t, f.Name));
		}
	}

	static bool Wirable(Type t)
	{
		// Unity object types can be wired, and so can nested serializable classes, which are built
		// and then wired in turn.
		return typeof(Object).IsAssignableFrom(t) || t.IsNested && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false);
	}

	static object Make(Type t, string name)
	{
		if (t == typeof(GameObject))
		{
			GameObject go = Obj(name);
			// An object that already has a Renderer is returned unchanged. A new one gets two
			// materials, an audio source and an animation.
			if (go.GetComponent<Renderer>() == null)
			{
				go.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
				go.AddComponent<AudioSource>();
				go.AddComponent<Animation>();
			}
			return go;
		}
		if (typeof(Component).IsAssignableFrom(t))
		{
			GameObject go = Obj(name);
			Component c = go.GetComponent(t);
			if (c == null)
			{
				c = go.AddComponent(t);
				// Components from the assembly that defines Host are only added. Others, such as
				// the game's scripts, have their own fields wired in turn. A component that
				// already exists is not wired again.
				if (t.Assembly != typeof(Host).Assembly)
					Wire(c);
			}
			return c;
		}
		if (t == typeof(RenderTexture))
			return new RenderTexture(64, 36, 24) { name = name };
		if (t == typeof(Texture2D))
			return new Texture2D(8, 8) { name = name };
		// Other assets are only named. Plain serializable classes are wired instead, so their own
		// Unity fields get objects too.
		object made = Activator.CreateInstance(t);
		if (made is Object asset)
			asset.name = name;
		else
			Wire(made);
		return made;
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field).SetValue(target, value);
	}
}
