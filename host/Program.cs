// The start: a console program that plays the engine's part for the game. It loads "_Main" (or the scene named on the
// command line), reads device commands from standard input, one a line, and ends on Application.Quit or the end of input.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Engine.Echo = Environment.GetEnvironmentVariable("GAME_LOG") != "off";
		Device.Boot(args.Length > 0 ? args[0] : "_Main", Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.json");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string answer = Device.Command(line);
			if (answer != null) Console.Write(answer.EndsWith("\n") ? answer : answer + "\n");
		}
		PlayerPrefs.Save();
		Device.Server.Stop();
		return 0;
	}
}
