// The start's device: boots the engine stand-in with the game's scenes, reads device commands and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Device
{
	/// <summary>
	/// Started by the first Boot only and reused by every later one; its base URL is put in the
	/// process environment as GAME_HTTP_SERVER.
	/// </summary>
	public static Backend.BackendServer Server;
	// Panels registered by the scenes; the one at the origin is the one in front.
	public static readonly List<GameObject> Panels = new List<GameObject>();

	// Settings: GAME_PLATFORM=editor, GAME_SCREEN=WxH, GAME_NETWORK=none, GAME_SEED=n; prefsFile null keeps prefs in memory,
	// and the stand-in server's records too, which are otherwise kept in backend.json beside the prefs file.
	public static void Boot(string scene, string prefsFile)
	{
		// Every static store an earlier boot could have filled is emptied before the scene is
		// built, so a second Boot in the same process starts from the same state as the first.
		Engine.Reset();
		Panels.Clear();
		Application.OpenedURLs.Clear();
		UnityAndroidExtras.Toasts.Clear();
		FB.Reset();
		Unibiller.Reset();
		PlayerPrefs.UseFile(prefsFile);
		// Only the exact value "editor" gives the editor platform; unset, empty or any other value
		// gives Android.
		Application.platform = Setting("GAME_PLATFORM") == "editor" ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android;
		// Only "none" makes the network unreachable; any other value, or none, counts as
		// reachable.
		Application.internetReachability = Setting("GAME_NETWORK") == "none" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		// The value must be WxH: the default "1280x720" splits into "1280" and "720". A value
		// without an 'x', or with a non-number, throws here and stops the boot.
		string[] size = (Setting("GAME_SCREEN") ?? "1280x720").Split('x');
		Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
		// With GAME_SEED set, random numbers repeat from run to run; without it the seed is the
		// tick count, so each run differs.
		UnityEngine.Random.InitState(int.Parse(Setting("GAME_SEED") ?? Environment.TickCount.ToString()));
		if (Server == null)
		{
			Server = Backend.BackendServer.Start();
			Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", Server.BaseUrl);
		}
		// The server's records go beside the prefs file. For a prefs file run/prefs.json they go
		// to backend.json in the full path of run. A null prefs file passes null, which keeps the
		// records in memory.
		Server.UseFile(prefsFile == null ? null : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(prefsFile)), "backend.json"));
		// Scenes are registered after the reset and before the load, so the requested scene's
		// builder is known when LoadNow runs it.
		Scenes.Register();
		Engine.LoadNow(scene, false);
	}

	/// <summary>
	/// An empty variable is treated like an unset one, so "GAME_SCREEN=" still falls back to the
	/// default.
	/// </summary>
	static string Setting(string name) { string v = Environment.GetEnvironmentVariable(name); return string.IsNullOrEmpty(v) ? null : v; }

	public static void Wait(float seconds)
	{
		// Seconds are rounded to whole frames; for example, with a step of 1/60, 0.5 s gives 30
		// frames. The loop stops early once the game asks to quit.
		int frames = (int)Math.Round(seconds / Engine.FrameStep);
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame();
	}

	// Runs frames until the condition holds (for answers of the stand-in server), at most the given seconds.
	public static bool WaitFor(Func<bool> done, float seconds)
	{
		// The condition is checked before each frame, and once more after the loop. An answer that
		// arrives during the last frame still counts as success.
		for (int i = 0; i < seconds / Engine.FrameStep; i++)
		{
			if (done()) return true;
			Engine.Frame();
			// The thread sleeps for 1 ms on frames 0, 6, 12 and so on, which gives work on other
			// threads, such as the server's replies, a chance to run.
			if (i % 6 == 0) System.Threading.Thread.Sleep(1);
		}
		return done();
	}

	static bool Visible(GameObject g)
	{
		// Walks from the object up to the root. Any ancestor that is a registered panel moved more
		// than 1 unit off the origin on x or y (an overlay waiting at y 200) hides it, even while
		// it is active.
		for (Transform t = g.transform; t != null; t = t.parent)
			if (Panels.Contains(t.gameObject) && (Math.Abs(t.position.x) > 1f || Math.Abs(t.position.y) > 1f)) return false;
		return g.activeInHierarchy;
	}

	// The item a tap reaches: active, its collider on, on the panel in front; NAME may be a path "Parent/Child".
	public static tk2dUIItem Item(string name)
	{
		string[] path = name.Split('/');
		// When several items match, the last one FindObjectsOfType returns wins. An item without a
		// BoxCollider counts as tappable.
		return UnityEngine.Object.FindObjectsOfType<tk2dUIItem>().Where(i => i.enabled && Visible(i.gameObject) && Matches(i.transform, path))
			.Where(i => { BoxCollider c = i.GetComponent<BoxCollider>(); return c == null || c.enabled; }).LastOrDefault();
	}
	static bool Matches(Transform t, string[] path)
	{
		// Compares from the end of the path upward: "PurchasePanel/Yes" needs the item named Yes
		// with a parent named PurchasePanel, and higher ancestors are not checked. Running out of
		// parents fails the match.
		for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
			if (t == null || t.name != path[i]) return false;
		return true;
	}

	public static string Command(string line)
	{
		string[] w = line.Trim().Split(' ');
		// rest is everything after the first word: "swipe MusicSwitch -200" gives "MusicSwitch
		// -200", and a single word gives "".
		string rest = line.Trim().Length > w[0].Length ? line.Trim().Substring(w[0].Length + 1) : "";
		switch (w[0])
		{
			// Numbers are parsed with the invariant culture, so "0.5" reads the same whatever the
			// machine's locale.
			case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); return null;
			case "click":
				{
					tk2dUIItem item = Item(rest);
					// If no tk2d item matches, an on-screen GUI button of that name is tried. The
					// frame after the tap lets the handlers' effects show.
					if (item != null) Guard(item.SimulateClick);
					else if (GUI.Shown.Contains(rest)) GUI.Click(rest);
					else return "nothing to tap named " + rest;
					Engine.Frame();
					return null;
				}
			case "swipe":
				{
					// The last word is the distance: "MusicSwitch -200" gives the name MusicSwitch
					// and dx -200. A rest with no space makes LastIndexOf return -1, and Substring
					// throws.
					string name = rest.Substring(0, rest.LastIndexOf(' '));
					tk2dUIItem item = Item(name);
					if (item == null) return "nothing to swipe named " + name;
					float dx = float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture);
					// The press starts at the screen centre and is released dx pixels to the side
					// (negative means left). A frame runs between down and up, so the item sees
					// the pointer move.
					Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
					Guard(item.SimulateDown);
					Engine.Frame();
					Input.mousePosition = Input.mousePosition + new Vector3(dx, 0, 0);
					Guard(item.SimulateUp);
					Engine.Frame();
					return null;
				}
			case "key":
				// Key names ignore case: "escape" parses to KeyCode.Escape.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				Engine.Frame();
				return null;
			// No frame runs here; the axis value is seen by the next command that advances frames.
			case "axis": Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); return null;
			case "touch":
				{
					float x = float.Parse(w[1], CultureInfo.InvariantCulture), y = float.Parse(w[2], CultureInfo.InvariantCulture);
					// The same pixel point is given as both a touch and a mouse click, so code
					// reading either input sees it.
					Input.SetTouch(x, y);
					Input.ClickMouse(x, y);
					Engine.Frame();
					return null;
				}
			case "show": return Show();
			case "": return null;
			// Every command returns null when it succeeds. Only errors and "show" return text.
			default: return "unknown command " + w[0];
		}
	}

	// A handler that throws is logged and the game goes on, as in the engine.
	static void Guard(Action tap)
	{
		try { tap(); } catch (Exception e) { Debug.LogError(e.ToString()); }
	}

	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		// The front panel is the first active panel in the list within 1 unit of the origin. This
		// is why scenes put their overlays first in Device.Panels.
		GameObject front = Panels.FirstOrDefault(p => p.activeInHierarchy && Math.Abs(p.transform.position.x) <= 1f && Math.Abs(p.transform.position.y) <= 1f);
		s.AppendLine("scene: " + Engine.LoadedLevel + "   panel: " + (front == null ? "-" : front.name));
		// Only enabled, visible, non-empty texts are listed, and only those whose renderer (if
		// they have one) is on. Line breaks print as " | ", and any colour other than white is
		// appended.
		foreach (tk2dTextMesh t in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>().Where(t => t.enabled && Visible(t.gameObject) && (t.GetComponent<MeshRenderer>() == null || t.GetComponent<MeshRenderer>().enabled) && !string.IsNullOrEmpty(t.text)))
			s.AppendLine("text " + t.name + ": " + t.text.Replace("\n", " | ") + (t.color == Color.white ? "" : "  " + t.color));
		foreach (tk2dSprite t in UnityEngine.Object.FindObjectsOfType<tk2dSprite>().Where(t => t.enabled && Visible(t.gameObject) && !string.IsNullOrEmpty(t.CurrentSpriteName)))
			s.AppendLine("sprite " + t.name + ": " + t.CurrentSpriteName);
		// An item is listed only if a lookup by its own name returns that same item. Of several
		// items with one name, only the one a click would reach is shown; GUI buttons follow, and
		// duplicates are dropped.
		s.AppendLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<tk2dUIItem>().Where(i => Item(i.name) == i).Select(i => i.name).Concat(GUI.Shown).Distinct()));
		GameObject bgm = GameObject.Find("BGM");
		AudioSource music = bgm == null ? null : bgm.GetComponent<AudioSource>();
		// The music counts as "(playing)" only when it is playing, has volume above zero and is
		// not muted; otherwise it shows "(silent)".
		if (music != null && music.clip != null) s.AppendLine("music: " + music.clip.name + (music.isPlaying && music.volume > 0 && !music.mute ? " (playing)" : " (silent)"));
		foreach (string t in UnityAndroidExtras.Toasts) s.AppendLine("toast: " + t);
		foreach (string u in Application.OpenedURLs) s.AppendLine("opened: " + u);
		// A post without a caption prints an empty "posted:" line.
		foreach (Dictionary<string, string> p in FB.Posts) s.AppendLine("posted: " + (p.ContainsKey("caption") ? p["caption"] : ""));
		if (!string.IsNullOrEmpty(UniPasteBoard.Text)) s.AppendLine("clipboard: " + UniPasteBoard.Text);
		return s.ToString();
	}
}
