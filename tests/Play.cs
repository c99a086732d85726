// Shared by the tests: the example's main scene, built once for the whole run as Unity loads it
// once, and the user's actions on it, as example/ takes them from standard input.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>
	/// Every line logged (Debug.Log, analytics events) since the last fresh().
	/// </summary>
	public static List<string> log = new List<string>();

	static Play()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt");
		Application.logMessageReceived += (condition, stackTrace, type) => log.Add(condition);
		Scene.build();
		Scene.frames(2);
	}

	/// <summary>
	/// No saved progress, nothing held, the back screen closed and no level loaded.
	/// </summary>
	public static void fresh()
	{
		if(Persistent.inBackScreen)
		{
			Persistent.hideBackScreen();
		}
		foreach(KeyCode k in Enum.GetValues<KeyCode>())
		{
			Input.SetKey(k, false);
		}
		Input.acceleration = Vector3.zero;
		Input.SetTouchCount(0);
		Application.platform = RuntimePlatform.LinuxPlayer;
		ControlHandler.tilt_enabled = false;
		PlayerPrefs.DeleteAll();
		LevelManager.ClearLevel();
		// As at a game's start: free play begins at its airport, not where a test's aircraft last stood.
		DeleteTestStuff.resetPositionWhenReturningToFreeplay = true;
		Scene.frames(80);
		log.Clear();
	}

	/// <summary>
	/// Loads the level from a fresh start, as a brief's play button does, and waits until it plays.
	/// </summary>
	public static void level(int n)
	{
		fresh();
		LevelManager.briefCache = n;
		LevelManager.loadFromBrief();
		until(() => LevelManager.playing, 300);
	}

	public static void frames(int n)
	{
		Scene.frames(n);
	}

	/// <summary>
	/// Runs frames until the condition holds; false if it never does within max frames.
	/// </summary>
	public static bool until(Func<bool> condition, int max)
	{
		for(int i = 0; i < max && !condition(); i++)
		{
			Scene.frames(1);
		}
		return condition();
	}

	public static void tap(string name)
	{
		Scene.send(name, "OnClick", null);
	}

	public static void press(string name, bool down)
	{
		Scene.send(name, "OnPress", down);
	}

	public static void drag(string name, float x, float y)
	{
		Scene.send(name, "OnDrag", new Vector2(x, y));
	}

	public static bool onRadar(GameObject go)
	{
		return MeshRadar.blips.Exists(b => b.target == go);
	}

	/// <summary>
	/// Runs the built example as a user does, in its own folder with that PlayerPrefs file, and
	/// returns what it prints.
	/// </summary>
	public static string run(string prefs, string input)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-example-" + Environment.ProcessId);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "PlayerPrefs.txt"), prefs);
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		info.WorkingDirectory = dir;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		Process p = Process.Start(info);
		p.StandardInput.Write(input);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	public static bool logged(string line)
	{
		return log.Contains(line) || log.Contains("Analytics event: " + line);
	}
}
