// Stand-in for the Unity player's core: scene and prefab registry, object life cycle (Awake,
// OnEnable, Start, Update, OnDisable), coroutines, end-of-frame destroys and scene loads, and a
// text print of what is on screen. Not part of Unity's API; the player in host/ drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Engine
	{
		public static TextWriter Out = Console.Out;
		internal static bool building;
		static bool inFrame;
		static string pendingScene;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, PrefabAsset> prefabs = new Dictionary<string, PrefabAsset>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static SceneManagement.Scene activeScene;

		class Routine { public MonoBehaviour owner; public IEnumerator body; public double resumeAt; public int frame; }

		internal class PrefabAsset : Object { public Func<GameObject> build; }

		/// <summary>Registers a scene builder; the order of registration is the build order.</summary>
		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
		/// <summary>Registers a prefab that Resources.Load(name) returns and Instantiate builds afresh.</summary>
		public static void RegisterPrefab(string name, Func<GameObject> build) => prefabs[name] = new PrefabAsset { name = name, build = build };
		internal static Object LoadPrefab(string name) => prefabs.TryGetValue(name, out var p) ? p : null;
		internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

		internal static void Register(GameObject go) => objects.Add(go);

		internal static void Guard(Object target, string what, Action call)
		{
			try { call(); }
			catch (Exception e)
			{
				while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
				string where = target is Component c && !(c.gameObject is null) ? c.GetType().Name + "." + what + " on " + c.gameObject.name : what;
				Out.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (" + where + ")");
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				if (m != null) return m;
			}
			return null;
		}

		static void Call(MonoBehaviour b, string name)
		{
			b.callbacks ??= new Dictionary<string, Action>();
			if (!b.callbacks.TryGetValue(name, out var call))
			{
				var m = FindMethod(b.GetType(), name, 0);
				call = m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), b, m);
				b.callbacks[name] = call;
			}
			if (call != null) Guard(b, name, call);
		}

		// Unity's serializer never leaves a public (or [SerializeField]) array, string or
		// AnimationCurve field null.
		internal static void FillSerialized(Component c)
		{
			foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.FieldType == typeof(AnimationCurve)) f.SetValue(c, new AnimationCurve());
			}
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToList())
				foreach (var g in Subtree(child.gameObject)) yield return g;
		}

		internal static void WakeComponent(Component c)
		{
			if (!(c is MonoBehaviour b) || b.Dead || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.enabledState && !b.Dead && b.gameObject.activeInHierarchy) { b.enabledState = true; Call(b, "OnEnable"); }
		}

		static void Wake(GameObject go)
		{
			go.live = true;
			foreach (var c in go.components.ToList()) WakeComponent(c);
		}

		static void Sleep(GameObject go)
		{
			go.live = false;
			routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
			foreach (var c in go.components.ToList())
				if (c is MonoBehaviour b && b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
		}

		/// <summary>Delivers Awake/OnEnable or OnDisable to the objects whose activeInHierarchy changed.</summary>
		internal static void RefreshActive(GameObject root)
		{
			if (building || root.destroyed) return;
			foreach (var go in Subtree(root).ToList())
			{
				bool now = go.activeInHierarchy;
				if (now && !go.live) Wake(go);
				else if (!now && go.live) Sleep(go);
			}
		}

		internal static void EnabledChanged(Behaviour bh)
		{
			if (building || !(bh is MonoBehaviour b) || !b.awoken || !b.gameObject.live) return;
			if (b.enabled && !b.enabledState) { b.enabledState = true; Call(b, "OnEnable"); }
			else if (!b.enabled && b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
		}

		internal static void Destroy(Object o)
		{
			if (o is null || o.Dead) return;
			// Outside a frame the object is destroyed at once. Unity always delays the actual
			// destruction until after the current Update loop.
			if (inFrame) pendingDestroy.Add(o); else DestroyNow(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.Dead) return;
			if (o is GameObject go)
			{
				foreach (var g in Subtree(go).Reverse().ToList())
				{
					if (g.live) Sleep(g);
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.parentTransform?.children.Remove(go.transform);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b && b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		internal static Object Instantiate(Object original)
		{
			// Only registered prefab assets can be cloned here, and anything else throws
			// ArgumentException. Unity's Instantiate copies any Object, including a GameObject or
			// component already in the scene.
			if (!(original is PrefabAsset prefab)) throw new ArgumentException("Instantiate: only registered prefabs can be instantiated here");
			bool wasBuilding = building;
			building = true;
			GameObject root;
			try { root = prefab.build(); }
			finally { building = wasBuilding; }
			root.name = prefab.name + "(Clone)";
			RefreshActive(root);
			return root;
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (var go in objects.ToList())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var r = new Routine { owner = owner, body = body, frame = Time.frameCount };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		internal static void StopCoroutines(MonoBehaviour owner) => routines.RemoveAll(r => ReferenceEquals(r.owner, owner));

		static bool Step(Routine r)
		{
			bool more = false;
			Guard(r.owner, "coroutine", () => more = r.body.MoveNext());
			if (!more) return false;
			// Only WaitForSeconds delays a coroutine. Any other yielded value, including the
			// Coroutine that StartCoroutine returns, resumes it on the next frame. Unity instead
			// makes a coroutine that yields another Coroutine wait until that one has finished.
			r.resumeAt = r.body.Current is WaitForSeconds w ? Time.exactTime + w.seconds - 1e-6 : 0;
			return true;
		}

		/// <summary>Loads a scene now, or at the end of the frame when called during one.</summary>
		public static void LoadScene(string name)
		{
			// Outside a frame the scene is replaced at once, before this method returns. Unity's
			// SceneManager.LoadScene always completes the load in the next frame.
			if (inFrame) { pendingScene = name; return; }
			int index = SceneIndex(name);
			// An unknown scene throws here. Unity logs an error and keeps the current scene
			// instead.
			if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build");
			foreach (var go in objects.ToList()) if (go.live) Sleep(go);
			foreach (var go in objects) go.destroyed = true;
			objects.Clear();
			routines.Clear();
			pendingDestroy.Clear();
			activeScene = new SceneManagement.Scene(name, index);
			Out.WriteLine("[scene] " + name);
			building = true;
			try { scenes[index].build(); }
			finally { building = false; }
			foreach (var go in objects.ToList())
				if (!go.destroyed && go.activeInHierarchy && !go.live) Wake(go);
			// Start runs here during the load itself, for each behaviour enabled by waking. Unity
			// defers Start to just before that behaviour's first Update.
			foreach (var b in Behaviours())
				if (!b.started && b.enabledState && !b.Dead) { b.started = true; Call(b, "Start"); }
		}

		static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		/// <summary>Runs one frame: Update of every live behaviour (Start first, once), coroutines, then destroys and a pending scene load.</summary>
		public static void Frame()
		{
			inFrame = true;
			Time.Advance();
			try
			{
				foreach (var b in Behaviours())
				{
					if (b.Dead || !b.enabledState || !b.gameObject.activeInHierarchy) continue;
					if (!b.started)
					{
						b.started = true;
						Call(b, "Start");
						if (b.Dead || !b.enabledState || !b.gameObject.activeInHierarchy) continue;
					}
					Call(b, "Update");
				}
				foreach (var r in routines.ToList())
				{
					if (!routines.Contains(r) || r.frame == Time.frameCount || Time.exactTime < r.resumeAt) continue;
					if (!Step(r)) routines.Remove(r);
				}
			}
			finally { inFrame = false; }
			foreach (var o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		/// <summary>Runs frames for the given number of seconds.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Active objects in hierarchy order (roots in creation order, then children depth first).</summary>
		public static IEnumerable<GameObject> ActiveObjects() =>
			objects.Where(g => g.transform.parent is null).ToList().SelectMany(Subtree).Where(g => g.activeInHierarchy);

		/// <summary>The n-th (1-based) active object with that name, or null.</summary>
		public static GameObject Find(string name, int n = 1) => ActiveObjects().Where(g => g.name == name).Skip(n - 1).FirstOrDefault();

		/// <summary>Where an object sits on the 1920x1080 screen: 100 px per world unit from the centre.</summary>
		public static Vector3 ScreenPoint(GameObject go)
		{
			var p = go.transform.position;
			return new Vector3(Screen.width / 2f + p.x * 100f, Screen.height / 2f + p.y * 100f, 0f);
		}

		/// <summary>One line per active object that shows something, indented by depth.</summary>
		public static string Print(GameObject root = null)
		{
			var sb = new StringBuilder();
			var roots = root is null ? objects.Where(g => g.transform.parent is null).ToList() : new List<GameObject> { root };
			foreach (var r in roots) PrintTree(r, 0, sb);
			return sb.ToString();
		}

		static void PrintTree(GameObject go, int depth, StringBuilder sb)
		{
			if (!go.activeInHierarchy) return;
			var parts = new List<string>();
			foreach (var c in go.components)
			{
				if (c is UI.Text t) parts.Add(Quote(t.text));
				else if (c is tk2dTextMesh m) parts.Add(Quote(m.text));
				else if (c is tk2dSprite s) parts.Add(s.spriteName + " " + Hex(s.color));
				else if (c is tk2dUIProgressBar bar) parts.Add("bar " + bar.Value.ToString("0.00", CultureInfo.InvariantCulture));
				else if (c is Camera cam) parts.Add("background " + Hex(cam.backgroundColor));
			}
			bool tap = go.GetComponent<BoxCollider>() is BoxCollider bc && bc.enabled;
			if (parts.Count > 0 || tap)
			{
				var p = go.transform.localPosition;
				sb.Append(new string(' ', depth * 2)).Append(go.name);
				foreach (var part in parts) sb.Append(' ').Append(part);
				sb.Append(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
				if (tap) sb.Append(" [tap]");
				sb.Append('\n');
			}
			foreach (var child in go.transform.children.ToList()) PrintTree(child.gameObject, depth + 1, sb);
		}

		static string Quote(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";

		static string Hex(Color c)
		{
			int B(float v) => (int)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
			return "#" + B(c.r).ToString("X2") + B(c.g).ToString("X2") + B(c.b).ToString("X2") + B(c.a).ToString("X2");
		}
	}
}
