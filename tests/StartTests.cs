using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void toastHidesAfterEightyFixedSteps()
	{
		Play.fresh();
		Persistent.Toast("Hello");
		Play.frames(80);
		Assert.True(Persistent.self.toastie.gameObject.activeSelf);
		Play.frames(1);
		Assert.False(Persistent.self.toastie.gameObject.activeSelf);
		Assert.Equal("Hello", Persistent.self.toastie.text);
	}

	[Fact]
	public void startingAndPlayingFromTheIntroReachesFreePlay()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-start-" + System.Environment.ProcessId);
		Directory.CreateDirectory(dir);
		File.Delete(Path.Combine(dir, "PlayerPrefs.txt"));
		ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll"));
		info.WorkingDirectory = dir;
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		Process p = Process.Start(info);
		p.StandardInput.Write("frames 60\nstatus\ntap intro_play\nframes 200\nstatus\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		Assert.Contains("status: level -1 playing False no aircraft menu menu_intro", output);
		Assert.Contains("Analytics event: Loading Level: 40", output);
		Assert.Contains("Analytics event: Total Levels Loaded: 1", output);
		Assert.Contains("status: level 40 playing True pos", output);
	}
}
