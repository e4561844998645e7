// Runs the game in this process the way the start does: the host's scenes, a fresh data folder,
// and the game's statics back to their first values, as in a new process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
	static List<(FieldInfo field, object value)> statics;
	public static StringWriter Log;
	public static string DataPath;

	// A new run at FirstScene; keepData starts it again on the last run's saved data.
	public static void Start(bool keepData = false)
	{
		Scenes.RegisterAll();
		if (!keepData || DataPath == null)
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Log = new StringWriter();
		Host.Out = Log;
		Scenes.Reset(DataPath); // the last run's objects go while its statics still hold
		var fields = typeof(GameManager).Assembly.GetTypes().Concat(typeof(AppStore).Assembly.GetTypes())
			.Where(t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => !f.IsLiteral && !f.IsInitOnly && (f.IsPublic || f.DeclaringType != typeof(PromoServer))); // one promo server serves all runs
		if (statics == null)
			statics = fields.Select(f => (f, Copy(f.GetValue(null)))).ToList();
		else
			foreach (var (f, v) in statics) f.SetValue(null, Copy(v));
		PromoServer.PointGameAt();
		Host.Start();
	}

	static object Copy(object v) => v is Array a ? a.Clone() : v;

	public static void Tap(params string[] names) { foreach (string n in names) { Host.Tap(n); Host.Wait(0.5f); } }
	public static string Show() => Host.Show();

	// From FirstScene to the race of level 1 with the first bike, past the help screen.
	public static void ToRace()
	{
		Host.Wait(1);
		Tap("Play", "Level1", "Select");
		Host.Wait(4);
		Tap("HelpScreen");
	}

	// A save runs off the frame loop and frames here outrun the writer: step until it says saved.
	public static void WaitSaved(string name)
	{
		for (int i = 0; i < 400 && !Log.ToString().Contains(name + " is saved"); i++)
		{
			System.Threading.Thread.Sleep(5);
			Host.Step();
		}
	}

	public static void NoErrors() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
}
