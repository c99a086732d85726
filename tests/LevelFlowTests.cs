/*
 * Follows a level from the free-play map through the brief, loading, play, landing and the passed
 * menu. placeAt teleports the aircraft and zeroes its velocity instead of flying it, so hoopsDone
 * reaches the landing-allowed state within a few frames and landInExit then throttles down over
 * the exit pad. Stored progress is read back from the PlayerPrefs keys level_passed_N and
 * levelMax.
 */
using UnityEngine;
using Xunit;

public class LevelFlowTests
{
	static MissionStarter marker(int levelID)
	{
		// Returns null if no free-play marker has that level.
		return MissionStarter.starterList.Find(m => m.myLevelID == levelID);
	}

	/// <summary>
	/// Puts the aircraft at a start point, stopped.
	/// </summary>
	static void placeAt(float x, float y, float z)
	{
		Motorcycle_Controller.self.transform.position = new Vector3(x, y, z);
		Motorcycle_Controller.self.body.velocity = Vector3.zero;
		// Two frames let the game react to the new position before the next step.
		Play.frames(2);
	}

	/// <summary>
	/// Plays level 5 up to where landing is allowed: the aircraft is put in each hoop in turn.
	/// </summary>
	static void hoopsDone()
	{
		Play.level(5);
		placeAt(0, 5, 25);
		placeAt(10, 8, 45);
		Assert.True(LevelScript.canLand);
	}

	/// <summary>
	/// From above the exit, throttle down and wait for the level to end.
	/// </summary>
	static void landInExit()
	{
		placeAt(0, 4, 60);
		Play.press("throttle", true);
		Play.drag("throttle", 0, -0.5f);
		// The result is not checked here; callers check what the landing changed.
		Play.until(() => !LevelManager.playing, 200);
		Play.press("throttle", false);
	}

	[Fact]
	public void freePlayMarkersShowTheirMissionAndOpenTheBriefOnceStopped()
	{
		Play.level(40);
		placeAt(-35, 0.7f, 15);
		MissionStarter m = marker(1);
		Assert.True(m.objInfoPanel.activeSelf && m.objParticle.activeSelf);
		Assert.False(m.star1Object.activeSelf);
		Assert.True(m.star2Object.activeSelf && m.star3Object.activeSelf);
		Assert.Equal("Passenger Pickup", m.textMesh1.text);
		// The marker's radar blip is expected to use colour 2.
		Assert.Equal(2, MeshRadar.blips.Find(b => b.target == m.objInfoPanel).colour);
		Vector3 toCamera = CameraFollow2D.self.transform.position - m.objInfoPanel.transform.position;
		toCamera.y = 0;
		// A dot product below -0.99 means the panel faces within about 8 degrees of straight away
		// from the camera, measured level.
		Assert.True(Vector3.Dot(m.objInfoPanel.transform.forward, toCamera.normalized) < -0.99f);

		Play.press("joystick", true);
		Play.drag("joystick", 0, 1);
		// Pushed forward for 60 frames and released, the aircraft drifts to a stop on the marker
		// before the brief opens.
		Play.frames(60);
		Play.press("joystick", false);
		Assert.True(Play.until(() => Moo_Brief.showing, 300));
		Assert.Equal("menu_brief", MooManager.self.currentMenu.name);
		Assert.Equal(1, LevelManager.briefCache);
		Play.tap("brief_back");
		// After backing out, 300 more frames on the marker must not reopen the brief.
		Play.frames(300);
		Assert.False(Moo_Brief.showing);
	}

	[Fact]
	public void briefTypesOneCharacterPerStepAndPlayLoadsItsLevel()
	{
		Play.level(40);
		LevelManager.ShowBrief(1);
		Play.frames(5);
		// Five frames give five characters of each text.
		Assert.Equal("Passe", BriefReader.self.titleFont.text);
		Assert.Equal("Repor", BriefReader.self.contentFont.text);
		Play.frames(20);
		// By 25 frames the 16-character title is whole while the content has reached 25
		// characters.
		Assert.Equal("Passenger Pickup", BriefReader.self.titleFont.text);
		Assert.Equal(25, BriefReader.self.contentFont.text.Length);
		Play.tap("brief_play");
		Assert.True(Play.until(() => LevelManager.playing, 300));
		Assert.Equal(1, LevelManager.currentLevelID);
		Assert.True(Play.logged("Loading Level: 1"));
	}

	[Fact]
	public void loadingALevelBuildsItAndStartsPlaying()
	{
		Play.level(40);
		LevelManager.ShowBrief(5);
		Play.tap("brief_play");
		// Tapping play shows the loading menu at once, before the level is built.
		Assert.Equal("menu_loading", MooManager.self.currentMenu.name);
		Assert.True(LevelManager.loading);
		Assert.True(Play.until(() => LevelManager.playing, 300));
		Play.frames(1);
		Assert.Null(MooManager.self.currentMenu);
		Assert.StartsWith("lev_5", DeleteTestStuff.current.name);
		Assert.False(DeleteTestStuff.staticLorry1.activeSelf);
		Assert.Equal(new Vector3(0, 0.7f, 0), Motorcycle_Controller.self.transform.position);
		Assert.Equal(AirportManager.currentEndPoint.transform.position, BoardingTriggers.exitTrigger.transform.position);
		Assert.Equal(AirportManager.currentMidPoint.transform.position, BoardingTriggers.pickupTrigger.transform.position);
		Assert.True(MooHud.self.radar_quad.activeSelf && ControlHandler.self.throttleStick.gameObject.activeSelf);
		Assert.False(marker(1).gameObject.activeSelf);
		// Two load events: the free-play map and level 5.
		Assert.Equal(2, Play.log.FindAll(l => l.Contains("Total Levels Loaded")).Count);
		Assert.False(Play.logged("User repeated level: 5"));
	}

	[Fact]
	public void onlyLevelsBelowTheStoredMaximumLogAsRepeatedByType()
	{
		// A fresh start with levelMax 7: loading 7 is not a repeat, while 3, being below it, logs
		// two events, one by number and one by type.
		Play.fresh();
		PlayerPrefs.SetInt("levelMax", 7);
		LevelManager.briefCache = 7;
		LevelManager.loadFromBrief();
		Play.until(() => LevelManager.playing, 300);
		Assert.DoesNotContain(Play.log, l => l.Contains("User repeated level"));
		LevelManager.briefCache = 3;
		LevelManager.loadFromBrief();
		Play.until(() => LevelManager.playing, 300);
		Assert.Equal(new[] { "Analytics event: User repeated level: 3", "Analytics event: User repeated level Type: Missile" },
			Play.log.FindAll(l => l.Contains("User repeated level")));
	}

	[Fact]
	public void landingInTheExitOnceAllowedPassesTheLevel()
	{
		hoopsDone();
		landInExit();
		Assert.Equal(1, PlayerPrefs.GetInt("level_passed_5"));
		// From a fresh start, passing level 5 raises levelMax to 5.
		Assert.Equal(5, PlayerPrefs.GetInt("levelMax"));
		Assert.True(Play.logged("Level Passed: 5"));
		Assert.Equal("menu_passed", MooManager.self.currentMenu.name);
		Play.tap("passed_retry");
		Assert.True(Play.until(() => LevelManager.playing, 300));
		Assert.Equal(5, LevelManager.currentLevelID);
		Assert.False(LevelScript.canLand);
		Assert.True(Play.logged("Restarting Level: 5"));
	}

	[Fact]
	public void passingNeedsLandingAllowedKeepsAHigherMaximumAndNextReturnsToFreePlay()
	{
		Play.level(5);
		// Without the hoops done, landing in the exit neither ends nor passes the level.
		landInExit();
		Assert.True(LevelManager.playing);
		Assert.Equal(0, PlayerPrefs.GetInt("level_passed_5"));

		hoopsDone();
		PlayerPrefs.SetInt("levelMax", 7);
		landInExit();
		// A stored maximum above the passed level is kept.
		Assert.Equal(7, PlayerPrefs.GetInt("levelMax"));
		Play.tap("passed_next");
		Assert.True(Play.until(() => LevelManager.playing, 300));
		Assert.True(LevelManager.isFreeplay);
		// After the pass, the marker for level 5 shows its first star and hides its second.
		Assert.True(marker(5).star1Object.activeSelf);
		Assert.False(marker(5).star2Object.activeSelf);
	}
}
