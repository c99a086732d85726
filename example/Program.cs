// The start: builds the main scene, then reads the user's input from standard input, one command a
// line, and runs frames of 0.02 s. The log (Debug.Log, analytics) goes to standard output.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--platform");
		if(at > -1 && at + 1 < args.Length)
		{
			Application.platform = Enum.Parse<RuntimePlatform>(args[at + 1]);
		}
		Scene.build();
		string line;
		while((line = Console.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			string[] w = (hash > -1 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			bool ok;
			try
			{
				ok = w.Length == 0 || run(w);
			}
			catch(FormatException)
			{
				ok = false;
			}
			if(!ok)
			{
				Console.WriteLine("error: cannot do '" + string.Join(" ", w) + "'");
			}
		}
		// The input is over: the application quits, and Unity writes PlayerPrefs on quitting.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs one command; false for an unknown or malformed one.
	/// </summary>
	static bool run(string[] w)
	{
		KeyCode key;
		switch(w[0] + "/" + w.Length)
		{
			case "frames/2": Scene.frames(int.Parse(w[1])); return true;
			case "frames/3": Scene.frames(int.Parse(w[1]), num(w[2])); return true;
			case "key/2": if(!Enum.TryParse(w[1], true, out key)) return false; Input.PressKey(key); Scene.frames(1); return true;
			case "hold/2": if(!Enum.TryParse(w[1], true, out key)) return false; Input.SetKey(key, true); return true;
			case "let/2": if(!Enum.TryParse(w[1], true, out key)) return false; Input.SetKey(key, false); return true;
			case "tap/2": return Scene.send(w[1], "OnClick", null);
			case "down/2": return Scene.send(w[1], "OnPress", true);
			case "up/2": return Scene.send(w[1], "OnPress", false);
			case "drag/4": return Scene.send(w[1], "OnDrag", new Vector2(num(w[2]), num(w[3])));
			case "tilt/4": Input.acceleration = new Vector3(num(w[1]), num(w[2]), num(w[3])); return true;
			case "touch/2": Input.SetTouchCount(int.Parse(w[1])); return true;
			case "status/1": Console.WriteLine(Scene.status()); return true;
		}
		return false;
	}

	static float num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
