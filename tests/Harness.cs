// Tests drive the program the way its users do: the start's device commands against the scenes the start builds.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// A fresh phone: prefs in memory, the given settings, the named scene loaded by the start.
	public static void Start(string scene = "_Main", string platform = null, string screen = null, string network = null)
	{
		System.Environment.SetEnvironmentVariable("GAME_PLATFORM", platform);
		System.Environment.SetEnvironmentVariable("GAME_SCREEN", screen);
		System.Environment.SetEnvironmentVariable("GAME_NETWORK", network);
		System.Environment.SetEnvironmentVariable("GAME_SEED", "7");
		Device.Boot(scene, null);
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			string answer = Device.Command(c);
			Assert.True(answer == null || c == "show", c + ": " + answer);
		}
	}

	public static string Screen() { return Device.Show(); }

	public static T Find<T>(string name) where T : Component
	{
		GameObject g = GameObject.Find(name);
		Assert.True(g != null, "no active object " + name);
		return g.GetComponent<T>();
	}

	public static bool Logged(string text) { lock (Engine.LogLines) return Engine.LogLines.Any(l => l.Contains(text)); }
}

public static class Prefs
{
	// Arranges what an earlier session on the phone would have stored, then loads the scene as the game does.
	public static void Load(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame();
	}
}
