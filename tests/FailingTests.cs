/*
 * Covers the ways a level ends or pauses outside a normal pass: crashing, leaving the area, the
 * roadblock, hints, skipping the tutorial, the back screen and the editor keys. Each test starts a
 * level, drives it by pressing and dragging named controls or pressing keys, then checks the menu
 * shown, the failure reason, the static flags and the log. count matches whole analytics lines, so
 * a test can tell one failure from several.
 */
using UnityEngine;
using Xunit;

public class FailingTests
{
	static int count(string line)
	{
		// Matches whole lines only, so a longer event that merely contains the text is not
		// counted.
		return Play.log.FindAll(l => l == "Analytics event: " + line).Count;
	}

	/// <summary>
	/// The joystick stays held for the rest of the test; nothing releases it.
	/// </summary>
	static void flyAt(float x, float z)
	{
		Play.press("joystick", true);
		Play.drag("joystick", x, z);
	}

	[Fact]
	public void hittingAJeepWithTheBodyFailsOnceAndRetryReloads()
	{
		Play.level(10);
		// A drag of about unit length towards -x and +z; the hit ends the level within 300 frames.
		flyAt(-0.496f, 0.868f);
		Assert.True(Play.until(() => !LevelManager.playing, 300));
		Assert.Equal("menu_failed", MooManager.self.currentMenu.name);
		Assert.Equal("You crashed!", Moo_LevelFailed.self.reasonText.text);
		// The wreck slides on over the lorry and out of the area: nothing more fails.
		Play.frames(600);
		// The 600 frames after the crash must not raise a second failure.
		Assert.Equal(1, count("Level Failed: 10"));
		Play.tap("failed_retry");
		Assert.True(Play.until(() => LevelManager.playing, 300));
		Assert.True(Play.logged("Restarting Level: 10"));
		// The retry puts the aircraft back at the level's start point.
		Assert.Equal(new Vector3(0, 0.7f, 0), Motorcycle_Controller.self.transform.position);
	}

	[Fact]
	public void leavingThePlayAreaEndsFreePlay()
	{
		Play.level(40);
		// A full push right in free play must carry the aircraft past x 120 before the game fails
		// it.
		flyAt(1, 0);
		Assert.True(Play.until(() => !LevelManager.playing, 600));
		Assert.True(Motorcycle_Controller.self.transform.position.x > 120);
		Assert.Equal("You left the mission area!", Moo_LevelFailed.self.reasonText.text);
		Assert.Equal(Persistent.CRASH_REASON_OOB, Persistent.crash_reason);
		Assert.True(Play.logged("Level Failed: Freeplay"));
	}

	[Fact]
	public void theLorryPassesTheRoadblockButTheJeepFails()
	{
		Play.level(41);
		GameObject lorry = GameObject.Find("static_lorry_1");
		// The lorry crosses the roadblock while the level keeps playing.
		Assert.True(Play.until(() => lorry.transform.position.x > 5, 400));
		Assert.True(LevelManager.playing);
		// Throttle forward drives the jeep into the roadblock.
		Play.press("throttle", true);
		Play.drag("throttle", 0, 1);
		Assert.True(Play.until(() => !LevelManager.playing, 300));
		Assert.Equal("You hit the roadblock!", Moo_LevelFailed.self.reasonText.text);
		Assert.True(Play.logged("Level Failed: Driving"));
	}

	[Fact]
	public void onlyAVisibleBuildingBlockSetsOffTheRoadblock()
	{
		Play.level(41);
		// A kinematic block with a box collider and a hidden renderer, placed under the current
		// level.
		GameObject block = new GameObject("buildingblock_1");
		block.transform.parent = DeleteTestStuff.current.transform;
		block.AddComponent<Rigidbody>().isKinematic = true;
		block.AddComponent<BoxCollider>();
		MeshRenderer look = block.AddComponent<MeshRenderer>();
		look.enabled = false;
		block.transform.position = new Vector3(0, 1, 40);
		Play.frames(2);
		// Hidden at z 40, it does not trip the roadblock.
		Assert.True(LevelManager.playing);
		block.transform.position = new Vector3(0, 1, 30);
		Play.frames(2);
		look.enabled = true;
		block.transform.position = new Vector3(0, 1, 40);
		// Once its renderer is on, moving it back to z 40 ends the level.
		Play.frames(2);
		Assert.False(LevelManager.playing);
		Assert.Equal("You hit the roadblock!", Moo_LevelFailed.self.reasonText.text);
	}

	[Fact]
	public void aTimedHintPausesTheGameThenLetsGo()
	{
		Play.level(6);
		Assert.True(Play.until(() => Instructor.self.instructorText.gameObject.activeSelf, 100));
		Assert.Equal("Destroy the smugglers' vehicles!", Instructor.self.instructorText.text);
		Assert.True(Instructor.self.backPanel.activeSelf);
		Assert.False(ControlHandler.self.throttleStick.gameObject.activeSelf);
		// While the hint shows, time stops and the aircraft's body is frozen on every axis.
		Assert.True(Play.until(() => Time.timeScale == 0, 100));
		Assert.Equal(RigidbodyConstraints.FreezeAll, Motorcycle_Controller.self.body.constraints);
		// With no fixed steps, Persistent ticks the hint's clock.
		float left = Instructor.lastRecordedTime;
		Play.frames(10);
		// Ten frames lower the clock by 0.2, that is 0.02 per frame, checked to 3 decimals.
		Assert.Equal(left - 0.2f, Instructor.lastRecordedTime, 3);
		Assert.True(Play.until(() => !Instructor.self.instructorText.gameObject.activeSelf, 200));
		Assert.Equal(RigidbodyConstraints.None, Motorcycle_Controller.self.body.constraints);
		Assert.True(Play.until(() => Time.timeScale == 1, 100));
	}

	[Fact]
	public void skippingAHintBringsTheControlsBack()
	{
		Play.level(6);
		Assert.True(Play.until(() => Instructor.self.buttonSkip.activeSelf, 100));
		Play.tap("hint_skip");
		// A single frame after the skip is enough for the controls and the body to be back.
		Play.frames(1);
		Assert.False(Instructor.self.instructorText.gameObject.activeSelf);
		Assert.True(ControlHandler.self.throttleStick.gameObject.activeSelf);
		Assert.Equal(RigidbodyConstraints.None, Motorcycle_Controller.self.body.constraints);
		Assert.True(LevelManager.playing);
	}

	[Fact]
	public void skippingTheTutorialAsksOnceMoreThenPassesIt()
	{
		Play.level(0);
		Assert.True(Play.until(() => Instructor.self.cancelPanel.activeSelf, 100));
		Assert.Equal("Lift to gain height...", Instructor.self.instructorText.text);
		GameObject up = GameObject.Find("arrow_throttle_up");
		Assert.True(up.activeSelf);
		// Only the up arrow is shown for this first lesson.
		Assert.False(Instructor.self.arrowList[1].activeSelf);
		Play.tap("tutorial_skip");
		// The first skip only opens a confirmation; cancelling closes it and play goes on.
		Play.frames(1);
		Assert.True(Instructor.self.textReallyCancel.activeSelf);
		Play.tap("tutorial_cancel");
		Play.frames(1);
		Assert.False(Instructor.self.textReallyCancel.activeSelf);
		Assert.True(LevelManager.playing);
		Play.tap("tutorial_skip");
		// Two taps with no frame between them: the first opens the question and the second
		// confirms it at once.
		Play.tap("tutorial_skip");
		Assert.False(LevelManager.playing);
		Assert.True(Play.logged("Level Passed: 0"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_passed_0"));
	}

	[Fact]
	public void escapeOpensTheBackScreenAndResumeRestores()
	{
		Play.level(40);
		flyAt(1, 0);
		Play.frames(20);
		Input.PressKey(KeyCode.Escape);
		Play.frames(2);
		Assert.Equal("menu_back", MooManager.self.currentMenu.name);
		Assert.False(CameraFollow2D.self.thisCamera.enabled);
		Assert.False(MooHud.self.radar_quad.activeSelf);
		Vector3 at = Motorcycle_Controller.self.transform.position;
		Play.frames(20);
		// The aircraft holds still for 20 frames while the back screen is open, though the
		// joystick is still held.
		Assert.Equal(at, Motorcycle_Controller.self.transform.position);
		Play.tap("back_resume");
		Play.frames(20);
		Assert.Null(MooManager.self.currentMenu);
		Assert.True(CameraFollow2D.self.thisCamera.enabled);
		Assert.True(MooHud.self.radar_quad.activeSelf);
		// After resuming, the held joystick carries it more than 3 units along x.
		Assert.True(Motorcycle_Controller.self.transform.position.x > at.x + 3);

		// Over a menu: it is hidden, then back; Escape right after opening is ignored.
		LevelManager.ShowBrief(1);
		Input.PressKey(KeyCode.Escape);
		Play.frames(2);
		Assert.False(Moo_Brief.self.gameObject.activeSelf);
		Play.tap("back_resume");
		// Resume brings the hidden brief back as the current menu.
		Assert.True(Moo_Brief.self.gameObject.activeSelf);
		Assert.Equal("menu_brief", MooManager.self.currentMenu.name);
		Assert.False(MooHud.self.radar_quad.activeSelf);
		Input.PressKey(KeyCode.Escape);
		Play.frames(2);
		Assert.False(Persistent.inBackScreen);
		// About ten frames after the brief reopens, Escape is accepted again.
		Play.frames(8);
		Input.PressKey(KeyCode.Escape);
		Play.frames(2);
		Assert.True(Persistent.inBackScreen);
		Play.tap("back_resume");
		// Both menus are closed before the test ends.
		Play.tap("brief_back");
	}

	[Fact]
	public void editorKeysRestartCompleteAndWipe()
	{
		Play.level(40);
		Input.PressKey(KeyCode.R);
		Play.frames(2);
		// R does nothing outside the editor platform.
		Assert.False(Play.logged("Restarting Level: 40"));
		Application.platform = RuntimePlatform.WindowsEditor;
		Input.PressKey(KeyCode.R);
		Play.frames(1);
		Assert.True(Play.logged("Restarting Level: 40"));
		Assert.True(Play.until(() => LevelManager.playing, 300));
		Input.PressKey(KeyCode.C);
		Play.frames(1);
		Assert.True(Play.logged("Level Passed: Freeplay"));
		Assert.Equal(1, PlayerPrefs.GetInt("level_passed_40"));
		// F1 on its own leaves saved progress alone; with left shift held it wipes it.
		Input.PressKey(KeyCode.F1);
		Play.frames(2);
		Assert.Equal(1, PlayerPrefs.GetInt("level_passed_40"));
		Input.SetKey(KeyCode.LeftShift, true);
		Input.PressKey(KeyCode.F1);
		Play.frames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("level_passed_40"));
		Input.SetKey(KeyCode.LeftShift, false);
		// The log is cleared so the counts below come from this restart alone.
		Play.log.Clear();
		LevelManager.restartLevel();
		Assert.True(Play.until(() => LevelManager.playing, 300));
		Assert.True(Play.logged("Total Levels Loaded: 1"));
		Assert.Equal(1, PlayerPrefs.GetInt("numPlays"));
	}
}
