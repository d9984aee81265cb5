// Stand-in for the Unity 4 player itself: the frame loop on a fixed step, scene loading (the host
// builds each scene in code), the log, and the engine's static services (Time, Input, Application,
// PlayerPrefs, Resources, Debug, Screen) with the attributes and enums that scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float STEP = 0.02f;
		public static readonly List<string> log = new List<string>();
		public static bool quit;
		internal static string[] levels;
		internal static Action<int> build;
		internal static int hold, nextLevel = -1;
		internal static bool loadingAsset;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Timer> invokes = new List<Timer>();

		internal class Timer { public MonoBehaviour owner; public string method; public float time; }

		public static IEnumerable<GameObject> Objects { get { return objects.Where(go => go.activeInHierarchy); } }

		/// <summary>Drops every object and all engine state, then builds scene 0.</summary>
		public static void Start(string[] levelNames, Action<int> builder)
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear(); log.Clear();
			levels = levelNames; build = builder; quit = false;
			Time.time = 0; Time.timeScale = 1; Time.frameCount = 0;
			Input.acceleration = Input.mousePosition = Vector3.zero; Input.touching = false;
			AudioListener.volume = 1;
			Resources.cache.Clear();
			Physics.contacts.Clear();
			Load(0);
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts exactly STEP scaled by timeScale, and FixedUpdate below runs once
			// per frame. Unity measures real frame time and may run FixedUpdate zero or several
			// times in one frame.
			Time.deltaTime = STEP * Time.timeScale;
			foreach (MonoBehaviour m in Live()) if (m.enabledNow && !m.started) { m.started = true; m.Send("Start"); }
			if (Time.deltaTime > 0)
			{
				foreach (MonoBehaviour m in Live()) if (m.enabledNow) m.Send("FixedUpdate");
				Physics.Simulate(Time.deltaTime);
			}
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Live()) if (m.enabledNow) m.Send("Update");
			foreach (Timer t in invokes.FindAll(i => i.time <= Time.time))
				if (invokes.Remove(t) && t.owner) t.owner.Send(t.method);
			foreach (Coroutine c in routines.ToArray())
				if (c.frame < Time.frameCount && c.wakeTime <= Time.time && routines.Contains(c) && (!c.owner || !c.Step()))
					routines.Remove(c);
			foreach (MonoBehaviour m in Live()) if (m.enabledNow) m.Send("LateUpdate");
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Input.pressed = KeyCode.None;
			if (nextLevel >= 0) Load(nextLevel);
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - STEP / 2 && !quit; t += STEP) Frame();
		}

		/// <summary>The phone sends the app to the background (true) or brings it back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour m in Live()) m.Send("OnApplicationPause", paused);
		}

		static List<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
			return list;
		}

		internal static void Wake(List<GameObject> list)
		{
			if (hold > 0) return;
			foreach (GameObject go in list)
				if (go.activeInHierarchy)
					foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()) if (go.activeInHierarchy) m.Wake();
		}

		internal static void Sleep(List<GameObject> list)
		{
			foreach (GameObject go in list)
				foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()) m.Sleep();
		}

		static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject go = o as GameObject;
			if (go == null)
			{
				MonoBehaviour m = o as MonoBehaviour;
				if (m != null) { m.Sleep(); if (m.awoken) m.Send("OnDestroy"); }
				((Component)o).gameObject.components.Remove((Component)o);
				o.destroyed = true;
				return;
			}
			List<GameObject> tree = go.Tree();
			Sleep(tree.FindAll(x => x.activeInHierarchy));
			foreach (GameObject x in tree)
			{
				foreach (MonoBehaviour m in x.components.OfType<MonoBehaviour>()) if (m.awoken) m.Send("OnDestroy");
				foreach (Component c in x.components) c.destroyed = true;
				x.destroyed = true;
				objects.Remove(x);
			}
			go.transform.parent = null;
		}

		static void Load(int level)
		{
			nextLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevel = level;
			hold++;
			build(level);
			hold--;
			Wake(objects.ToList());
		}

		internal static string Path(string file)
		{
			return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", file + ".txt");
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
		public static int frameCount;
		public static float fixedDeltaTime { get { return Engine.STEP; } }
	}

	public enum KeyCode { None, Escape }

	/// <summary>The host sets the tilt, the finger and the key pressed this frame.</summary>
	public static class Input
	{
		public static Vector3 acceleration, mousePosition;
		public static bool touching;
		public static KeyCode pressed;

		public static bool GetMouseButton(int button) { return button == 0 && touching; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && pressed == key; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are a fixed 800 by 480 that nothing updates, unlike Unity, which reports the real
		/// screen size.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return Engine.levels[loadedLevel]; } }
		public static bool isEditor { get { return false; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				// The language comes from the LC_ALL or LANG environment variable, and only two
				// languages are told apart; Unity asks the device.
				string lang = Environment.GetEnvironmentVariable("LC_ALL") ?? Environment.GetEnvironmentVariable("LANG") ?? "";
				return lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
			}
		}

		/// <summary>The scene loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.nextLevel = index; Debug.Log("load level " + Engine.levels[index]); }
		public static void LoadLevel(string name) { LoadLevel(Array.IndexOf(Engine.levels, name)); }
		public static void Quit() { Engine.quit = true; Debug.Log("quit"); }
	}

	/// <summary>Kept in a plain key=value file; the PLAYERPREFS variable gives its path.</summary>
	public static class PlayerPrefs
	{
		static string File { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		/// <summary>
		/// The file is read again on every call, and SetInt writes it at once. Unity keeps prefs in
		/// memory and writes them on Save or on quit.
		/// </summary>
		static Dictionary<string, int> Read()
		{
			var prefs = new Dictionary<string, int>();
			if (System.IO.File.Exists(File))
				foreach (string line in System.IO.File.ReadAllLines(File))
					prefs[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
			return prefs;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>
	/// Loads a prefab from a text file under Resources/: one object a line, indented one space per
	/// level, "-" before a name that starts inactive, then its component types, each followed by
	/// field=value settings; a list of EventDelegate takes the name of a method of this object or an
	/// ancestor.
	/// </summary>
	public static class Resources
	{
		internal static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

		public static T Load<T>(string path) where T : Object
		{
			GameObject prefab;
			if (!cache.TryGetValue(path, out prefab))
			{
				Engine.loadingAsset = true;
				Engine.hold++;
				// A missing file throws here, unlike Unity, which returns null for a path with no
				// asset.
				try { cache[path] = prefab = Parse(File.ReadAllLines(Engine.Path(path))); }
				finally { Engine.loadingAsset = false; Engine.hold--; }
			}
			return prefab as T;
		}

		public static void UnloadUnusedAssets() { cache.Clear(); }

		static GameObject Parse(string[] lines)
		{
			var stack = new List<Transform>();
			foreach (string line in lines.Where(l => l.Trim().Length > 0))
			{
				int depth = line.Length - line.TrimStart().Length;
				string[] words = line.Trim().Split(' ');
				GameObject go = new GameObject(words[0].TrimStart('-'));
				go.active = !words[0].StartsWith("-");
				stack.RemoveRange(depth, stack.Count - depth);
				if (depth > 0) go.transform.parent = stack[depth - 1];
				stack.Add(go.transform);
				Component last = null;
				foreach (string word in words.Skip(1))
				{
					if (!word.Contains('=')) { last = go.AddComponent(Find(word)); continue; }
					string member = word.Split('=')[0], value = word.Split('=')[1];
					var field = last.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (field.FieldType == typeof(List<EventDelegate>))
					{
						Component target = null;
						for (Transform t = go.transform; target == null; t = t.parent)
							target = t.gameObject.components.Find(c => c.GetType().GetMethod(value) != null);
						((List<EventDelegate>)field.GetValue(last)).Add(new EventDelegate((EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), target, value)));
					}
					else field.SetValue(last, Convert.ChangeType(value, field.FieldType));
				}
			}
			return stack[0].gameObject;
		}

		static Type Find(string type)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type)).First(t => t != null);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to Engine.log rather than a console, and a null message throws here, where
		/// Unity logs "Null".
		/// </summary>
		public static void Log(object message) { Engine.log.Add(message.ToString()); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
