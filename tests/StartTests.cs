/*
 * Checks the in-game toast's timing, and a full start from the intro in the built example, which
 * is fed commands one per line on standard input.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void toastHidesAfterEightyFixedSteps()
	{
		Play.fresh();
		Persistent.Toast("Hello");
		// After 80 frames the toast is still shown and the 81st hides it, so the count is exact;
		// its text stays set afterwards.
		Play.frames(80);
		Assert.True(Persistent.self.toastie.gameObject.activeSelf);
		Play.frames(1);
		Assert.False(Persistent.self.toastie.gameObject.activeSelf);
		Assert.Equal("Hello", Persistent.self.toastie.text);
	}

	[Fact]
	public void startingAndPlayingFromTheIntroReachesFreePlay()
	{
		// Empty prefs mean no saved progress, and each status line reports level, play state and
		// menu.
		string output = Play.run("", "frames 60\nstatus\ntap intro_play\nframes 200\nstatus\n");
		Assert.Contains("status: level -1 playing False no aircraft menu menu_intro", output);
		Assert.Contains("Analytics event: Loading Level: 40", output);
		Assert.Contains("Analytics event: Total Levels Loaded: 1", output);
		Assert.Contains("status: level 40 playing True pos", output);
	}
}
