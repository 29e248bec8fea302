// Stand-in for Unity's engine services the game's scripts call: input, physics raycasts (against
// the object under the player's pointer, as there is no geometry), cameras, audio (printed, as
// there is no sound device), particles, PlayerPrefs, Resources, Application, Debug, coroutines'
// yield instructions, the on-screen keyboard and clip animation events. Only called members.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode { None, A, D, I, S, W }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool down, held, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];
		static Vector3 mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

		/// <summary>The object under the pointer: what Physics.Raycast hits. Set by the player.</summary>
		public static GameObject pointerTarget;

		public static Vector3 mousePosition => touchList.Length > 0 ? (Vector3)touchList[0].position : mouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static int touchCount => touchList.Length;
		public static Touch[] touches => touchList;

		/// <summary>Sets this frame's input; the player calls it before each frame.</summary>
		public static void Set(Vector3 mousePos, bool buttonDown = false, bool buttonHeld = false, bool buttonUp = false, KeyCode key = KeyCode.None, Touch[] frameTouches = null)
		{
			mouse = mousePos;
			down = buttonDown; held = buttonHeld; up = buttonUp;
			keys.Clear();
			if (key != KeyCode.None) keys.Add(key);
			touchList = frameTouches ?? new Touch[0];
		}

		/// <summary>No button, key or touch this frame; the pointer stays where it is.</summary>
		public static void Clear() => Set(mouse);
	}

	public struct Ray { public Vector3 origin; }

	public struct RaycastHit
	{
		public Transform transform;
		public Collider collider;
	}

	public static class LayerMask
	{
		/// <summary>
		/// Only these two names resolve, to fixed layer numbers, and every other name gives -1.
		/// Unity reads the names from the project's layer settings.
		/// </summary>
		public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "PuzzleTile" ? 8 : -1;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray, out hit, maxDistance, ~(1 << 2));

		/// <summary>Hits the pointer's object when it is active, has an enabled BoxCollider and its layer is in the mask.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			// The ray's origin and maxDistance are ignored, so the hit depends only on the
			// pointer's object. Unity casts against collider geometry.
			hit = default;
			var target = Input.pointerTarget;
			if (target == null || !target.activeInHierarchy || (layerMask & (1 << target.layer)) == 0) return false;
			var box = target.GetComponent<BoxCollider>();
			if (box == null || !box.enabled) return false;
			hit.transform = target.transform;
			hit.collider = box;
			return true;
		}
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public class RenderTexture : Object
	{
		public int width, height;
		public RenderTexture(int width, int height) { this.width = width; this.height = height; }
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public RenderTexture targetTexture;

		public static Camera main => Engine.ActiveObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
		/// <summary>
		/// The position comes back unchanged. Unity's ScreenToWorldPoint projects it through the
		/// camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public static class Cursor { public static bool visible = true; }

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		bool playing;

		bool Audible => !Dead && enabled && gameObject.activeInHierarchy;

		public void Play()
		{
			if (!Audible || clip == null) return;
			playing = true;
			Engine.Out.WriteLine("[music] play " + clip.name);
		}

		public void Stop()
		{
			if (!playing) return;
			playing = false;
			Engine.Out.WriteLine("[music] stop");
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (!Audible || oneShot == null) return;
			string p = pitch == 1f ? "" : " (pitch " + pitch.ToString("0.##", CultureInfo.InvariantCulture) + ")";
			Engine.Out.WriteLine("[sound] " + oneShot.name + p);
		}
	}

	public static class AudioListener
	{
		/// <summary>No sound device: the output is silence.</summary>
		public static void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
	}

	public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000f; }

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public int playCount;
		/// <summary>
		/// This only counts calls and emits no particles, unlike Unity's ParticleSystem.Play.
		/// </summary>
		public void Play() => playCount++;
	}

	public class TextAsset : Object { public string text; }

	public static class Resources
	{
		/// <summary>A registered prefab, else Resources/PATH.txt beside the build as a TextAsset, else null.</summary>
		public static Object Load(string path)
		{
			var prefab = Engine.LoadPrefab(path);
			if (prefab != null) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class Application
	{
		static string dataPath = "save";
		public static bool isPlaying => true;
		public static string persistentDataPath
		{
			get => dataPath;
			// The path is settable here, and setting it drops the cached PlayerPrefs so they are
			// read again from the new folder. Unity's persistentDataPath is read-only.
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		/// <summary>
		/// The address is only printed. Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) => Engine.Out.WriteLine("[open] " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Out.WriteLine("[log] " + message);
	}

	/// <summary>Integer preferences kept in PlayerPrefs.txt in Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Reload() => values = null;

		static Dictionary<string, int> Values()
		{
			if (values != null) return values;
			values = new Dictionary<string, int>();
			if (File.Exists(FilePath))
				foreach (var line in File.ReadAllLines(FilePath))
				{
					int eq = line.LastIndexOf('=');
					if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
				}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out int v) ? v : defaultValue;
		/// <summary>
		/// Changes stay in memory until Save writes the file. Unity also writes PlayerPrefs to disk
		/// when the application quits, which nothing here does.
		/// </summary>
		public static void SetInt(string key, int value) => Values()[key] = value;

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values().Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum TouchScreenKeyboardType { Default, NamePhonePad }

	public class TouchScreenKeyboard
	{
		/// <summary>The keyboard opened last; the player's type command fills it.</summary>
		public static TouchScreenKeyboard current;
		public string text;
		public bool done;
		public bool wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) => current = new TouchScreenKeyboard { text = text };
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public bool hasParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	/// <summary>Plays its clip from the start each time it is enabled, firing the clip's events by
	/// method name on its object as Unity's animation events do.</summary>
	public class Animation : MonoBehaviour
	{
		public AnimationClip clip;
		float clock;
		int nextEvent;

		void OnEnable() { clock = 0f; nextEvent = 0; }

		void Update()
		{
			var events = clip.events.OrderBy(e => e.time).ToList();
			while (nextEvent < events.Count && events[nextEvent].time <= clock + 1e-4f)
			{
				var e = events[nextEvent++];
				gameObject.SendMessage(e.functionName, e.hasParameter ? (object)e.intParameter : null);
			}
			clock += Time.deltaTime;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
		public Color color = Color.white;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
		public int buildIndex;
		public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
		public static Scene GetActiveScene() => Engine.activeScene;
	}
}
