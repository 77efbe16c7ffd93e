// Stand-in for the Unity engine (UnityEngine): time, input from the start's device, screen, camera, application,
// player prefs kept in a file, resources read from the Resources folder, audio, debug output, immediate GUI and lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime = Engine.FrameStep;
		internal static void Advance(float step)
		{
			realtimeSinceStartup += step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { timeScale = 1f; deltaTime = time = realtimeSinceStartup = 0; }
	}

	public enum KeyCode { None, Space, Escape, Menu, Return, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	// Fed by the start's device commands; key and touch states last one frame, axes until changed.
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touches = new List<Touch>();
		static bool mouseDown;
		public static Vector3 mousePosition;

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetTouch(float x, float y)
		{
			mousePosition = new Vector3(x, y, 0);
			touches.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		}
		public static void ClickMouse(float x, float y) { mousePosition = new Vector3(x, y, 0); mouseDown = true; }
		internal static void EndFrame() { keysDown.Clear(); touches.Clear(); mouseDown = false; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 can be down, so any other button gives false, unlike Unity, which reports
		/// every mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public static Camera main
		{
			get
			{
				GameObject g = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(o => o.GetComponent<Camera>() != null);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
		// An orthographic camera: orthographicSize is half the view's height in world units.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// The camera's rotation and the orthographic flag are ignored, so a perspective camera
			// is mapped as if it were orthographic, unlike Unity, which projects through the
			// camera's perspective and facing.
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
		}
	}

	public enum RuntimePlatform { WindowsEditor, OSXEditor, WindowsPlayer, Android, IPhonePlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		// The device: Android unless the start's setting asks for the editor.
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> OpenedURLs = new List<string>();
		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name, true); }
		public static void Quit() { Engine.QuitRequested = true; Engine.Log("Application.Quit"); }
		public static void OpenURL(string url) { OpenedURLs.Add(url); Engine.Log("Open URL: " + url); }
	}

	// Kept in a file between runs, as on a phone; with no file (tests) the store lives in memory.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;
		static bool dirty;

		public static void UseFile(string path)
		{
			file = path;
			values = path != null && File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}
		internal static void Flush()
		{
			if (!dirty || file == null) return;
			dirty = false;
			File.WriteAllText(file, JsonSerializer.Serialize(values));
		}
		static void Put(string key, string value) { values[key] = value; dirty = true; }
		public static void SetInt(string key, int value) { Put(key, "i" + value); }
		public static void SetString(string key, string value) { Put(key, "s" + value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { string v; return values.TryGetValue(key, out v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : def; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string def) { string v; return values.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : def; }
		public static void Save() { Flush(); }
	}

	public class TextAsset : Object { public string text; }
	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

	public class AudioClip : Object { public float length; }

	// Reads the Resources folder copied beside the program: audio as AudioClip, text as TextAsset, null when absent.
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// The type argument does not choose the asset: every file that is not audio is read as a
		/// TextAsset. Load&lt;Texture2D&gt; therefore gives null, and the non-generic call still
		/// returns the TextAsset, unlike Unity, which loads an asset of the requested type or gives
		/// null.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			string f = Directory.GetFiles(dir).FirstOrDefault(p => Path.GetFileNameWithoutExtension(p) == name || Path.GetFileName(p) == name);
			if (f == null) return null;
			string ext = Path.GetExtension(f).ToLowerInvariant();
			if (ext == ".wav" || ext == ".ogg" || ext == ".mp3")
			{
				byte[] b = File.ReadAllBytes(f);
				int rate = b.Length > 44 ? BitConverter.ToInt32(b, 28) : 0;
				return new AudioClip { name = name, length = rate > 0 ? (b.Length - 44) / (float)rate : 0.1f };
			}
			return new TextAsset { name = name, text = File.ReadAllText(f) };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		float endsAt = -1;
		public bool isPlaying { get { return endsAt >= 0 && (loop || Time.realtimeSinceStartup < endsAt); } }
		public void Play() { endsAt = clip == null ? -1 : Time.realtimeSinceStartup + Math.Max(clip.length, Engine.FrameStep); }
		public void Stop() { endsAt = -1; }
		public void Pause() { endsAt = -1; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("" + message); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	// Immediate-mode buttons: a button is pressed in the frame the device clicks its label.
	public static class GUI
	{
		static string clicked;
		public static readonly List<string> Shown = new List<string>();
		public static void Click(string label) { clicked = label; }
		/// <summary>
		/// The rect is ignored: the button counts as pressed by its label alone, so every button
		/// with the clicked label returns true in that frame, unlike Unity, which tests the mouse
		/// against the rect.
		/// </summary>
		public static bool Button(Rect r, string label)
		{
			if (!Shown.Contains(label)) Shown.Add(label);
			return clicked == label;
		}
		internal static void EndFrame() { clicked = null; }
	}

	/// <summary>
	/// Any name gives a new Shader, unlike Unity, which returns null for a shader it cannot find.
	/// </summary>
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Material : Object { public Shader shader; public Color color = Color.white; public Material(Shader s) { shader = s; } }
	public class Renderer : Component { public bool enabled = true; public Material material; }
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor, endColor;
		public float startWidth, endWidth;
		public void SetColors(Color a, Color b) { startColor = a; endColor = b; }
		public void SetWidth(float a, float b) { startWidth = a; endWidth = b; }
		public void SetVertexCount(int n) { Array.Resize(ref positions, n); }
		public void SetPosition(int i, Vector3 p) { positions[i] = p; }
	}
}
