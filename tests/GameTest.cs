using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh launch with a fresh PlayerPrefs file, the default device settings
/// and no network (requests go to a closed local port), and drives the host's own scenes and commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();
	/// <summary>The game's own log, standard error, where the engine reports exceptions.</summary>
	protected readonly StringWriter log = new StringWriter();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs.json");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
		Environment.SetEnvironmentVariable("GAME_LOCALE", null);
		Environment.SetEnvironmentVariable("GAME_PACKAGES", null);
		Environment.SetEnvironmentVariable("GAME_LAUNCH_URL", null);
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
		Engine.Out = output;
		Console.SetError(log);
		Engine.Reset();
		Screen.width = 1280;
		Screen.height = 800;
	}

	protected static void Launch(string scene) { Commands.Launch(scene); }

	/// <summary>Host commands, one a line.</summary>
	protected static void Run(string commands)
	{
		foreach (string line in commands.Split('\n'))
			Commands.Execute(line);
	}

	/// <summary>The text the object NAME shows.</summary>
	protected static string Text(string name) { return Find(name).GetComponent<tk2dTextMesh>().shown; }

	/// <summary>The text NAME's TextMesh child shows.</summary>
	protected static string Shown(string name) { return HelperOblatraMenu.FindInChildren(Find(name), "TextMesh").GetComponent<tk2dTextMesh>().shown; }

	/// <summary>Splash, island and the menu's launch sequence, as a player sees them.</summary>
	protected static void LaunchToMenu()
	{
		Launch("splash");
		Run("wait 8");
		Assert.Equal("basicmenu", Engine.loadedScene);
	}

	protected static GameObject Find(string name, int n = 1) { return Commands.Find(name, n); }

	/// <summary>Turns two cards, waiting for each flip.</summary>
	protected static void TapCards(GameObject a, GameObject b)
	{
		Commands.Tap(a);
		Run("wait 0.4");
		Commands.Tap(b);
		Run("wait 0.4");
	}

	/// <summary>Finds every pair of the easy board, until the winner window shows.</summary>
	protected static void FinishEasyRound()
	{
		foreach (IGrouping<string, Transform> pair in Find("easyboard").transform.Cast<Transform>().GroupBy(c => c.name).ToList())
		{
			TapCards(pair.First().gameObject, pair.Last().gameObject);
			Run("wait 0.6");
		}
		Run("wait 1");
	}

	public virtual void Dispose()
	{
		Engine.Out = Console.Out;
		Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
		File.Delete(prefs);
	}
}
