using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is shared state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the example's scenes and console, each test with PlayerPrefs and ghost
// files in a folder of its own.
public abstract class Game : IDisposable
{
	protected readonly string data = Directory.CreateTempSubdirectory("game").FullName;

	protected Game()
	{
		Engine.Output = null;
		Engine.Reset(data);
	}

	// No script of the game may throw on the way.
	public void Dispose()
	{
		Engine.SetScreen(800, 700);
		Directory.Delete(data, true);
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception"));
	}

	// Starts a run at the scene; a race mode, when given, is the one the menus would have set.
	protected void Start(string scene, int raceMode = -1)
	{
		Host.Start(scene, data);
		if (raceMode >= 0)
			PlayerPrefs.SetInt("RaceMode", raceMode);
		Run("frames 1");
	}

	// A run started at the scene and led on by the lines ends at the expected scene.
	protected void Leads(string start, string expected, params string[] lines)
	{
		Start(start);
		Run(lines);
		Assert.Equal(expected, Scene);
	}

	protected void ButtonAndEscapeLead(string start, string button, string expected)
	{
		Leads(start, expected, "click " + button);
		Leads(start, expected, "key escape", "frames 1");
	}

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
			Host.Run(line);
	}

	// Rides the player bike along the track, a frame at each z.
	protected static void Ride(params int[] zs)
	{
		foreach (int z in zs)
			Run("move a_player_Bike/Bike 0 0 " + z, "frames 1");
	}

	protected static T Get<T>(string path) where T : Component { return Host.Find(path).GetComponent<T>(); }
	protected static object Member(string path, string component, string member) { return Host.Member(path, component, member, null); }
	protected static string Scene { get { return Application.loadedLevelName; } }
	protected static bool Drawn(string text) { return Engine.LastGUI.Any(g => g.text == text); }
	protected static GUIRecord Control(string text) { return Engine.LastGUI.First(g => g.text == text); }
	protected static int Logged(string text) { return Engine.log.Count(l => l.Contains(text)); }
	protected static bool Exists(string name) { return GameObject.Find(name); }
	protected static Transform Bike { get { return Host.Find("a_player_Bike/Bike").transform; } }

	// Clicks a slider at a fraction of its width; sliders are counted in drawing order.
	protected static void Slide(int index, float fraction)
	{
		Rect r = Engine.LastGUI.Where(g => g.kind == "Slider").ElementAt(index).rect;
		Run(FormattableString.Invariant($"click {r.x + r.width * fraction} {r.center.y}"));
	}

	protected static void Near(float expected, float actual, float tolerance = 0.01f)
	{
		Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}
