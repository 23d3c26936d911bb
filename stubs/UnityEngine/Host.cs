// Stand-in for the Unity engine: the frame loop (EngineHost), Time, Input, Screen, Application, PlayerPrefs, SystemInfo, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static GameObject pendingGo;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static int FrameCount { get; private set; }
		public static bool QuitRequested;
		public static Action<string> Note = s => Console.Out.WriteLine(s);
		public static IEnumerable<GameObject> Roots => objects.Where(g => !g.destroyed && g.tr.parentT is null).ToList();

		public static void Init(string dataFolder, int seed)
		{
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPath = dataFolder;
			PlayerPrefs.Load(Path.Combine(dataFolder, "PlayerPrefs.txt"));
			Random.InitState(seed);
			// A new start is a new scene: objects of an earlier one (in the same process) count as destroyed.
			foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear();
			FrameCount = 0; QuitRequested = false;
			Input.Reset();
		}

		public static void Frame()
		{
			Input.BeginFrame();
			var list = behaviours.ToArray();
			foreach (var b in list) if (Live(b) && !b.started) { b.started = true; Call(b, "Start"); }
			// As in Unity, a behaviour enabled or activated during a pass is called from the next pass on. The game's
			// script order: pages before popups (the "POP" layer), these by their panel's depth, the top one last.
			int pop = LayerMask.NameToLayer("POP");
			var live = list.Where(x => Live(x) && x.started).OrderBy(x => x.go.layer == pop ? UICamera.PanelDepth(x.transform) : int.MinValue).ToArray();
			foreach (var b in live) if (Live(b)) Call(b, "Update");
			foreach (var b in live) if (Live(b)) Call(b, "LateUpdate");
			FrameCount++;
			float now = Time.time + 1e-4f;
			var due = destroyQueue.Where(e => e.Value <= now).ToList();
			destroyQueue.RemoveAll(e => e.Value <= now);
			foreach (var e in due) DestroyNow(e.Key);
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(g => g.destroyed);
		}

		public static void Quit()
		{
			foreach (var b in behaviours.ToArray()) if (!b.destroyed && b.awoken && b.go.activeInHierarchy) Call(b, "OnApplicationQuit");
		}

		static bool Live(MonoBehaviour b) => !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy;

		internal static void Call(MonoBehaviour b, string name)
		{
			var type = b.GetType();
			if (!methods.TryGetValue((type, name), out var m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[(type, name)] = m;
			}
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void HierarchyChanged(GameObject g, bool wasActive)
		{
			if (!wasActive && g.activeInHierarchy) AwakeTree(g);
		}

		static void AwakeTree(GameObject g)
		{
			foreach (var c in g.comps.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && g.activeInHierarchy) Awake(mb);
			foreach (var k in g.tr.kids.ToArray()) if (k.go.activeInHierarchy) AwakeTree(k.go);
		}

		internal static void ScheduleDestroy(Object o, float t)
		{
			if (o is null || o.destroyed) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			// Destroyed behaviours get no OnDisable or OnDestroy call in this stub, unlike Unity.
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				g.tr.parentT?.kids.Remove(g.tr);
				g.tr.parentT = null;
				MarkTree(g);
			}
			else if (o is Component c) { c.destroyed = true; c.go.comps.Remove(c); }
		}

		static void MarkTree(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.comps) c.destroyed = true;
			foreach (var k in g.tr.kids) MarkTree(k.go);
		}

		// Instantiate: copy the tree, then the fields (references into the tree re-pointed), then Awake.
		internal static GameObject CloneTree(GameObject src)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = Build(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var e in map.ToList()) if (e.Key is Component) CopyFields((Component)e.Key, (Component)e.Value, map);
			if (!(src.tr.parentT is null)) { root.tr.lp = src.tr.position; root.tr.ls = src.tr.lossyScale; root.tr.le.z = src.tr.WorldZ; }
			if (root.activeInHierarchy) AwakeTree(root);
			return root;
		}

		static GameObject Build(GameObject src, GameObject parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { active = src.active, layer = src.layer };
			map[src] = g; map[src.tr] = g.tr;
			if (parent != null) { g.tr.parentT = parent.tr; parent.tr.kids.Add(g.tr); }
			foreach (var c in src.comps) if (!(c is Transform)) map[c] = g.Attach(c.GetType());
			foreach (var k in src.tr.kids) Build(k.go, g, map);
			return g;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Transform st) { var dt = (Transform)dst; dt.lp = st.lp; dt.le = st.le; dt.ls = st.ls; return; }
			// Copies every instance field, private and unserialized ones included, of each class
			// down to MonoBehaviour, and copies generic collections; Unity's Instantiate copies
			// only serialized fields.
			for (var t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(dst, Remap(f.GetValue(src), map));
			if (src is MonoBehaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is null) return null;
			if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
			if (v is Array a)
			{
				var c = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < c.Length; i++) { var x = c.GetValue(i); if (x is Object && map.TryGetValue(x, out var mx)) c.SetValue(mx, i); }
				return c;
			}
			var type = v.GetType();
			if (type.IsGenericType && !type.IsValueType && type.Namespace == "System.Collections.Generic" && type.Name != "Stack`1")
			{
				object copy;
				try { copy = Activator.CreateInstance(type, v); } catch { return v; }
				if (copy is IList l && !type.GetGenericArguments()[0].IsValueType)
					for (int i = 0; i < l.Count; i++) { var x = l[i]; if (x is Object && map.TryGetValue(x, out var mx)) l[i] = mx; }
				return copy;
			}
			return v;
		}
	}

	public sealed class Time
	{
		/// <summary>
		/// Each frame counts as exactly 1/60 s, and time and realtimeSinceStartup follow the frame
		/// count (120 frames give 2 s), unlike Unity, which measures real elapsed time.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		public static float unscaledDeltaTime => 1f / 60f;
		public static float time => EngineHost.FrameCount / 60f;
		public static int frameCount => EngineHost.FrameCount;
		public static float realtimeSinceStartup => EngineHost.FrameCount / 60f;
	}

	public sealed class Input
	{
		static Vector3 pos;
		static bool pendingHeld, held, prevHeld;
		static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition => pos;
		/// <summary>
		/// Only the left button (0) is ever reported held, while Unity also reports buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !prevHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && prevHeld;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static void HostMouse(Vector3 screenPos, bool isHeld) { pos = screenPos; pendingHeld = isHeld; }
		public static void HostKey(KeyCode k) => pendingKeys.Add(k);
		internal static void BeginFrame() { prevHeld = held; held = pendingHeld; keys = pendingKeys; pendingKeys = new HashSet<KeyCode>(); }
		internal static void Reset() { pos = Vector3.zero; pendingHeld = held = prevHeld = false; keys.Clear(); pendingKeys.Clear(); }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Screen
	{
		/// <summary>
		/// A fixed 480 by 800 screen, whatever the display, unlike Unity's real screen size.
		/// </summary>
		public static int width => 480;
		public static int height => 800;
		public static Resolution currentResolution => new Resolution { width = 480, height = 800 };
	}

	public sealed class Application
	{
		public static string persistentDataPath { get; internal set; } = ".";
		/// <summary>
		/// Fixed values here, unlike Unity, which reads the device's language and network state.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string bundleIdentifier { get; set; } // set by the host, as a real build's player settings set it
		public static void OpenURL(string url) => EngineHost.Note("openurl " + url);
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;
		internal static void Load(string path)
		{
			file = path;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}
		public static void Save() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true })); }
		public static string GetString(string key) => values.TryGetValue(key, out var v) ? v : "";
		/// <summary>
		/// Every set writes the whole file at once as indented JSON, unlike Unity, which writes
		/// PlayerPrefs on Save or when quitting.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
		public static void SetInt(string key, int value) => SetString(key, value.ToString());
	}

	public sealed class SystemInfo
	{
		public static string deviceModel => Environment.MachineName;
		public static string operatingSystem => Environment.OSVersion.ToString();
		/// <summary>
		/// A hex SHA-1 of the machine and user names here, unlike Unity, which takes the identifier
		/// from the device.
		/// </summary>
		public static string deviceUniqueIdentifier =>
			Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
	}

	public sealed class Debug
	{
		public static void LogException(Exception e) => Console.Error.WriteLine(e);
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "POP" };
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			// An unknown name, or the empty one, is appended as a new layer here, unlike Unity,
			// which returns -1; the first such name gets 9.
			if (i < 0 || layerName == "") { names.Add(layerName); i = names.Count - 1; }
			return i;
		}
	}

	public enum FontStyle { Normal, Bold }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
		Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, Unknown
	}
	public enum KeyCode
	{
		Escape, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, E, Q, R, T, W, Y
	}
}
