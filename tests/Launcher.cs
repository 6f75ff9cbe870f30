using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene as a fresh launch: the game's static events cleared as a new process
/// would have them, and saved data in a file of the test's own.
/// </summary>
public static class Launcher
{
	public static string NewSave()
	{
		Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "saves"));
		return Path.Combine(AppContext.BaseDirectory, "saves", Guid.NewGuid().ToString("N") + ".prefs");
	}

	public static Scene Start(string save = null)
	{
		foreach (FieldInfo f in GameEvents()) f.SetValue(null, null);
		Host.Echo = false;
		return Program.Launch(save ?? NewSave());
	}

	/// <summary>The game's static events: every static delegate field in its assembly.</summary>
	public static IEnumerable<FieldInfo> GameEvents()
	{
		return typeof(GameStateManager).Assembly.GetTypes()
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType));
	}

	public static string Text(string name) { return GameObject.Find(name).GetComponent<TMP_Text>().text; }

	public static GameObject Player() { return Host.AllActive<PlayerCollider>().Single().gameObject; }

	/// <summary>Runs the example's commands, as typed on its standard input.</summary>
	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Do(command);
	}

	/// <summary>From a fresh launch past the privacy policy to the level select, ready to press.</summary>
	public static Scene AtLevelSelect(string save = null)
	{
		Scene scene = Start(save);
		Do("wait 1", "tap Accept", "wait 1", "tap Level Select", "wait 1");
		return scene;
	}

	/// <summary>From a fresh launch into a run of the first level with Random seeded, past the input block.</summary>
	public static Scene Playing(int seed, string save = null)
	{
		Scene scene = AtLevelSelect(save);
		UnityEngine.Random.InitState(seed);
		Do("tap Play", "wait 1");
		return scene;
	}

	/// <summary>Runs the game a frame at a time until done holds (true), or for at most the given time.</summary>
	public static bool WaitUntil(Func<bool> done, float seconds = 60)
	{
		for (float t = 0; t < seconds; t += 1f / Application.targetFrameRate)
		{
			Do("wait 0.017");
			if (done()) return true;
		}
		return false;
	}

	/// <summary>Runs the game until a stand-in prints the line (true), or for at most the given time.</summary>
	public static bool WaitFor(string line, float seconds = 60)
	{
		int seen = Host.Output.Count;
		return WaitUntil(() => Host.Output.Skip(seen).Contains(line), seconds);
	}
}
