// Stand-in for Unity's player loop, scene loading and logging (Engine is this project's own runtime API for the
// host and tests), plus UnityEngine.Time, Application, Screen, Debug and SystemInfo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static List<string> Log = new List<string>();
		public static bool Quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static bool loading;
		internal static string pendingLevel;
		static float fixedTime;

		internal static string DataPath
		{
			get
			{
				string p = Path.GetFullPath(Environment.GetEnvironmentVariable("LANGGAME_DATA") ?? "data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		internal static string ResourcesPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("LANGGAME_RESOURCES");
				if (!string.IsNullOrEmpty(p)) return p;
				return Up(Path.Combine("src", "Resources"), Directory.Exists) ?? Path.GetFullPath("Resources");
			}
		}
		// The first path rel that exists walking up from the working folder, then from the program's folder; null if none.
		internal static string Up(string rel, Func<string, bool> exists)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (exists(Path.Combine(d.FullName, rel))) return Path.Combine(d.FullName, rel);
			return null;
		}

		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.transform.GetComponentsInChildren<Transform>(true)) t.gameObject.prefab = true;
			return go;
		}

		internal static GameObject[] SceneObjects() { return objects.Where(g => !g.prefab && !g.destroyed).ToArray(); }
		static IEnumerable<MonoBehaviour> Behaviours() { return SceneObjects().SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray(); }

		// Awake/OnEnable for a newly made hierarchy (deferred while a scene is being built).
		internal static void Wake(GameObject root) { if (!loading) root.Refresh(); }

		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		// Calls a message on a script (any access), choosing the overload that takes the argument; returns whether
		// the script has such a method. A message returning IEnumerator runs as a coroutine.
		internal static bool Call(MonoBehaviour m, string name, bool hasArg = false, object arg = null)
		{
			object r = Invoke(m, name, hasArg, arg, out bool found);
			if (r is IEnumerator e) m.StartCoroutine(e);
			return found;
		}

		internal static object Invoke(MonoBehaviour m, string name, bool hasArg, object arg, out bool found)
		{
			if (!methods.TryGetValue((m.GetType(), name), out MethodInfo[] all))
			{
				var list = new List<MethodInfo>();
				for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(mi => mi.Name == name));
				methods[(m.GetType(), name)] = all = list.ToArray();
			}
			found = all.Length > 0;
			MethodInfo one = all.FirstOrDefault(mi => hasArg && mi.GetParameters().Length == 1 && (arg == null ? !mi.GetParameters()[0].ParameterType.IsValueType : mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			MethodInfo none = all.FirstOrDefault(mi => mi.GetParameters().Length == 0);
			if (one == null && none == null)
			{
				if (found) Debug.LogError("Failed to call function " + name + " of class " + m.GetType().Name);
				return null;
			}
			try { return one != null ? one.Invoke(m, new[] { arg }) : none.Invoke(m, null); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		internal static void LogException(Exception e)
		{
			MethodBase at = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
			Log.Add("Exception: " + e.GetType().Name + ": " + e.Message + (at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")"));
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour m in Behaviours())
				if (m.Live && m.started) Call(m, message);
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (c.Ready(endOfFrame)) c.Resume();
		}

		static void FlushDestroys()
		{
			var due = destroyQueue.FindAll(d => d.at <= Time.time);
			destroyQueue.RemoveAll(d => d.at <= Time.time);
			foreach (var d in due) DestroyNow(d.obj);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var gos = o is GameObject g ? g.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList() : new List<GameObject>();
			var comps = o is Component c ? new List<Component> { c } : gos.SelectMany(x => x.comps).ToList();
			if (o is Transform) { Debug.LogError("A Transform cannot be destroyed"); return; }
			foreach (Behaviour b in comps.OfType<Behaviour>())
				if (b.enabledCalled) { b.enabledCalled = false; if (b is MonoBehaviour m) Call(m, "OnDisable"); }
			foreach (Component x in comps) { x.destroyed = true; x.gameObject.comps.RemoveAll(k => k.destroyed); }
			foreach (GameObject x in gos) x.destroyed = true;
			objects.RemoveAll(x => x.destroyed);
			if (o is GameObject root) root.transform.Attach(null);
			coroutines.RemoveAll(k => k.owner.destroyed);
		}

		public static void Load(string scene)
		{
			if (!Scenes.TryGetValue(scene, out Action build))
			{
				Debug.LogError("Level '" + scene + "' is not a known scene");
				return;
			}
			foreach (GameObject g in SceneObjects())
				if (g.transform.parent == null) DestroyNow(g);
			loading = true;
			try { build(); }
			catch (Exception e) { LogException(e); }
			finally { loading = false; }
			bool first = Application.loadedLevelName == "";
			int level = Scenes.Keys.ToList().IndexOf(scene);
			Application.loadedLevelName = scene;
			foreach (GameObject g in SceneObjects()) Wake(g);
			if (!first)
				foreach (MonoBehaviour m in Behaviours())
					if (m.Live) Call(m, "OnLevelWasLoaded", true, level);
		}

		public static void Step()
		{
			Time.frameCount++;
			// Each frame here always lasts 1/30 s times timeScale, while Unity's deltaTime follows
			// the measured frame time.
			Time.deltaTime = Time.timeScale / 30f;
			Time.time += Time.deltaTime;
			// This adds 1/30 s per step whatever timeScale is, while Unity's realtimeSinceStartup
			// follows the wall clock.
			Time.realtimeSinceStartup += 1f / 30f;
			FlushDestroys();
			WWW.Finish();
			Input.NextFrame();
			foreach (MonoBehaviour m in Behaviours())
				if (m.Live && m.awoken && !m.started) { m.started = true; Call(m, "Start"); }
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
			{
				Send("FixedUpdate");
				foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody))) r.Simulate(Time.fixedDeltaTime);
			}
			Input.SendMouseEvents();
			Send("Update");
			RunCoroutines(false);
			foreach (Animation a in Object.FindObjectsOfType(typeof(Animation))) a.Advance(Time.deltaTime);
			FlushDestroys();
			GUI.BeginFrame();
			Send("OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			FlushDestroys();
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; Load(l); }
		}

		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 30f); i < n && !Quit; i++) Step();
		}

		public static void Press(float x, float y)
		{
			Input.Queue(TouchPhase.Began, x, y);
			Input.Queue(TouchPhase.Ended, x, y);
			GUI.QueueClick(new Vector2(x, y));
		}

		public static void Drag(float x1, float y1, float x2, float y2)
		{
			Input.Queue(TouchPhase.Began, x1, y1);
			for (int i = 1; i <= 6; i++) Input.Queue(TouchPhase.Moved, x1 + (x2 - x1) * i / 6f, y1 + (y2 - y1) * i / 6f);
			Input.Queue(TouchPhase.Ended, x2, y2);
		}

		public static void Type(string text) { GUI.QueueText(text); }
		public static void Key(KeyCode key) { Input.keysQueued.Add(key); if (key == KeyCode.Backspace) GUI.QueueText("\b"); }

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); Log.Clear();
			pendingLevel = null; Quit = false; fixedTime = 0f;
			Time.time = Time.realtimeSinceStartup = 0f; Time.frameCount = 0; Time.timeScale = 1f;
			Application.loadedLevelName = "";
			Input.Clear();
			AudioListener.volume = 1f;
			PlayerPrefs.Reload();
			GUI.Reset();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		/// <summary>
		/// The default here is 1/30 s, while Unity's default fixed timestep is 0.02 s.
		/// </summary>
		public static float fixedDeltaTime = 1f / 30f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	/// <summary>
	/// Unity also has ReachableViaCarrierDataNetwork, which this stub lacks.
	/// </summary>
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Unity gives a per-platform user folder, but here this is LANGGAME_DATA or a data folder
		/// under the working directory, created when read and given forward slashes.
		/// </summary>
		public static string persistentDataPath { get { return Engine.DataPath.Replace('\\', '/'); } }
		// Reachable when requests have a way out: the http_proxy setting (how the game reaches its server here) or a network.
		public static NetworkReachability internetReachability
		{
			get
			{
				bool up = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")) || System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
				return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// This only sets the flag that stops Engine.Run, while Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { Engine.Quit = true; }
		/// <summary>
		/// This writes no file and only logs the name, while Unity saves a PNG.
		/// </summary>
		public static void CaptureScreenshot(string file) { Debug.Log("screenshot: " + file); }
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 480 by 800 here, while Unity reports the real screen or window
		/// size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go as text to Engine.Log, with warnings and errors prefixed, instead of to
		/// Unity's console.
		/// </summary>
		public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	/// <summary>
	/// Only Desktop exists here, and deviceType always returns it, while Unity's enum also has
	/// Unknown, Handheld and Console.
	/// </summary>
	public enum DeviceType { Desktop }

	public static class SystemInfo
	{
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + " x " + Environment.ProcessorCount; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return "PC"; } }
	}
}
