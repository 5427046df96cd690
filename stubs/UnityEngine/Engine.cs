// Stand-in for the Unity engine's player loop (UnityEngine): scenes registered by name, the
// lifecycle calls, time, input, level loads and PlayerPrefs. Engine is the host API through which
// the start and the tests build scenes, give a frame's input and run frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static bool loading;
		internal static string pendingLevel;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Touch> queuedTouches = new List<Touch>();
		static HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
		static double fixedAccumulator;
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static List<GameObject> Objects { get { return objects; } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Unloads all but the objects kept with DontDestroyOnLoad, builds the scene, then wakes it.</summary>
		public static void LoadLevelNow(string name) {
			foreach(GameObject go in objects.ToArray())
				if(go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			int first = components.Count;
			loading = true;
			try {
				scenes[name]();
			} finally {
				loading = false;
			}
			foreach(Component c in components.GetRange(first, components.Count - first))
				if(!c.destroyed && c.gameObject.activeInHierarchy) Awake(c);
		}

		public static void Touch(Vector2 position, TouchPhase phase, int fingerId) {
			queuedTouches.Add(new Touch { position = position, phase = phase, fingerId = fingerId });
		}
		public static void Key(KeyCode key) { queuedKeys.Add(key); }

		public static void Frame() {
			// Only touches queued since the last Frame are reported, and only for this one frame;
			// Unity keeps reporting a held finger every frame, as Moved or Stationary, until it
			// lifts.
			Input.touches = queuedTouches.ToArray();
			Input.keys = queuedKeys;
			queuedTouches = new List<Touch>();
			queuedKeys = new HashSet<KeyCode>();
			// Each frame lasts exactly 1/targetFrameRate seconds, or 1/30 when that is not
			// positive, so runs repeat; Unity measures real elapsed time instead.
			float frame = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.unscaledDeltaTime = frame;
			Time.realtimeSinceStartup += frame;
			Call("Start");
			fixedAccumulator += frame * Time.timeScale;
			while(fixedAccumulator >= Time.fixedDeltaTime - 1e-6) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call("FixedUpdate");
				Physics.Step();
			}
			Time.deltaTime = frame * Time.timeScale;
			Time.time += Time.deltaTime;
			Call("Update");
			foreach(KeyValuePair<Object, float> due in destroyQueue.ToArray())
				if(due.Value <= Time.time) {
					destroyQueue.Remove(due);
					DestroyNow(due.Key);
				}
			Time.frameCount++;
			if(pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevelNow(level);
			}
		}

		public static void Reset() {
			foreach(GameObject go in objects.ToArray()) go.keep = false;
			foreach(GameObject go in objects.ToArray())
				if(go.transform.parent == null) DestroyNow(go);
			destroyQueue.Clear();
			pendingLevel = null;
			queuedTouches.Clear();
			queuedKeys.Clear();
			Time.timeScale = 1;
			Application.targetFrameRate = 30;
			Random.seed = 0;
			PlayerPrefs.DeleteAll();
		}

		// Start runs once before a behaviour's first FixedUpdate or Update.
		static void Call(string method) {
			foreach(Component c in components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb == null || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				if(!mb.started) {
					mb.started = true;
					Invoke(mb, "Start", null, false);
				}
				if(method != "Start") Invoke(mb, method, null, false);
			}
		}

		internal static void Awake(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if(mb == null || mb.awoken) return;
			mb.awoken = true;
			Invoke(mb, "Awake", null, false);
			if(mb.enabled) Invoke(mb, "OnEnable", null, false);
		}

		// Wakes an object that has become active: Awake where it never ran, OnEnable elsewhere.
		internal static void Wake(GameObject go) {
			if(!go.activeInHierarchy) return;
			foreach(Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb == null || mb.destroyed) continue;
				if(!mb.awoken) {
					if(!loading) Awake(mb);
				} else if(mb.enabled) Invoke(mb, "OnEnable", null, false);
			}
			foreach(Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static void Disable(GameObject go) {
			foreach(Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if(mb != null && mb.awoken && mb.enabled) Invoke(mb, "OnDisable", null, false);
			}
			foreach(Transform child in go.transform.children.ToArray())
				if(child.gameObject.activeSelf) Disable(child.gameObject);
		}

		/// <summary>
		/// No OnDestroy message is sent here, unlike Unity, which calls it on each destroyed
		/// behaviour that had woken.
		/// </summary>
		static void DestroyNow(Object obj) {
			if(obj.destroyed) return;
			GameObject go = obj as GameObject;
			if(go != null) {
				if(go.activeInHierarchy) Disable(go);
				foreach(Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach(Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.SetParentLocal(null);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component component = (Component)obj;
			if(component is MonoBehaviour && component.gameObject.activeInHierarchy && ((MonoBehaviour)component).awoken && ((MonoBehaviour)component).enabled)
				Invoke(component, "OnDisable", null, false);
			component.destroyed = true;
			component.gameObject.components.Remove(component);
			components.Remove(component);
		}

		internal static void Invoke(Component target, string name, object arg, bool message) {
			Type type = target.GetType();
			var key = (type, name, message && arg != null);
			MethodInfo method;
			if(!methods.TryGetValue(key, out method)) {
				for(Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(m.Name == name && m.GetParameters().Length <= 1 && (method == null || m.GetParameters().Length == (arg == null ? 0 : 1)))
							method = m;
				methods[key] = method;
			}
			if(method == null) return;
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = null;
			if(parameters.Length == 1) {
				Type p = parameters[0].ParameterType;
				if(arg == null && p.IsValueType) arg = Activator.CreateInstance(p);
				else if(arg is IConvertible && p.IsPrimitive) arg = Convert.ChangeType(arg, p, CultureInfo.InvariantCulture);
				args = new object[] { arg };
			}
			try {
				method.Invoke(target, args);
			} catch(TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}

	public static class Time {
		public static float deltaTime, time, unscaledDeltaTime, realtimeSinceStartup;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return }

	public static class Input {
		public static Touch[] touches = new Touch[0];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Mouse buttons always read as up in this stub, while Unity reports the real mouse; only
		/// touches and queued keys give input here.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButton(int button) { return false; }
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed at 1024 by 768 here; Unity gives the device's real resolution.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application {
		public static string loadedLevelName;
		/// <summary>
		/// Defaults to 30 here, while Unity's default is -1, the platform's own rate.
		/// </summary>
		public static int targetFrameRate = 30;
		/// <summary>Swaps to the registered scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Only prints the address; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>Ints and floats by key; the host loads and saves them as a file.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return prefs.ContainsKey(key) && prefs[key] is int ? (int)prefs[key] : 0; }
		public static float GetFloat(string key) { return prefs.ContainsKey(key) && prefs[key] is float ? (float)prefs[key] : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }

		public static void Load(string path) {
			foreach(string line in File.ReadAllLines(path)) {
				string[] f = line.Split('\t');
				if(f[1] == "int") prefs[f[0]] = int.Parse(f[2], CultureInfo.InvariantCulture);
				else prefs[f[0]] = float.Parse(f[2], CultureInfo.InvariantCulture);
			}
		}

		public static void Save(string path) {
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> p in prefs)
				lines.Add(p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(path, lines);
		}
	}
}
