// The host program: registers the scenes in build order, sets the data folders and project settings,
// points the promo scripts at the promo stand-in server, starts the game at FirstScene and runs
// typed commands from standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Scenes
{
	static bool registered;

	// Build order: 0 FirstScene, 1 AreaScene, 2 BikeSelection, 3 HelpScene, 4.. level1..level60, RecordingTest.
	// (The scripts load scenes by name, except ChangeScene's LoadLevel(0) and reloads of loadedLevel.)
	public static void RegisterAll()
	{
		if (registered) return;
		registered = true;
		Host.RegisterScene("FirstScene", MenuScenes.FirstScene);
		Host.RegisterScene("AreaScene", MenuScenes.AreaScene);
		Host.RegisterScene("BikeSelection", MenuScenes.BikeSelection);
		Host.RegisterScene("HelpScene", MenuScenes.HelpScene);
		for (int i = 1; i <= 60; i++)
		{
			int level = i;
			Host.RegisterScene("level" + level, () => LevelScenes.Build(level));
		}
		Host.RegisterScene("RecordingTest", LevelScenes.ToolScene);
	}

	// The data folders as the game sees them (the engine stand-in already holds the project's
	// layers, IgnoreInReplay = 9, and takes any tag).
	public static void Reset(string persistentDataPath)
	{
		Host.Reset(persistentDataPath, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
	}
}

public static class Program
{
	const string Usage = "commands: tap NAME | press NAME | release NAME | swipe DX | key K | tilt X | set NAME VALUE | wait SECONDS | show";

	// An argument names the scene to open after FirstScene (e.g. RecordingTest, the tool bench).
	public static void Main(string[] args)
	{
		// Saved progress (PlayerPrefs) lives in $GAME_DATA, or ./data under the current directory.
		string data = Environment.GetEnvironmentVariable("GAME_DATA");
		if (string.IsNullOrEmpty(data)) data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		Scenes.RegisterAll();
		Scenes.Reset(data);
		PromoServer.PointGameAt();
		Host.Start();
		if (args.Length > 0) { Application.LoadLevel(args[0]); Host.Step(); }

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] w = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
			string arg = w.Length > 1 ? w[1] : null;
			try
			{
				if (!Run(w[0], arg, w.Length > 2 ? w[2] : null)) Console.WriteLine(Usage);
			}
			catch (Exception e)
			{
				Console.WriteLine(line + ": " + e.Message);
			}
		}
		PromoServer.Stop();
	}

	static bool Run(string cmd, string arg, string rest)
	{
		if (cmd == "show") { Console.WriteLine(Host.Show()); return true; }
		if (arg == null) return false;
		switch (cmd)
		{
			case "tap": Host.Tap(arg); return true;
			case "press": Host.Press(arg); return true;
			case "release": Host.Release(arg); return true;
			case "swipe": Host.Swipe(Num(arg)); return true;
			case "key": Host.Key(arg); return true;
			case "tilt": Host.Tilt(Num(arg)); return true;
			case "wait": Host.Wait(Num(arg)); return true;
			case "set":
				if (rest == null) return false;
				Host.Set(arg, rest);
				return true;
		}
		return false;
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
