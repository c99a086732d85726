/*
 * Plays the tutorial, seaplane, missile and herc levels through their hints and states. hold
 * presses a named control, drags it if asked, waits for a condition and releases it; flyTo, land
 * and the button steps build on it, while climb and fire use the same press and drag calls. calm
 * waits until no hint is pausing the game and is called before steps that need the controls to
 * move the aircraft. Sea and Walk alias Game_Seaplane's level and passenger states, and at turns a
 * level state into a wait condition.
 */
using UnityEngine;
using Xunit;
using Sea = Game_Seaplane.gameState;
using Walk = Game_Seaplane.charState;

public class MissionTests
{
	static Transform plane
	{
		get { return Motorcycle_Controller.self.transform; }
	}

	static bool shows(string text, int max)
	{
		return Play.until(() => Scene.hint() == text, max);
	}

	// No hint holds the game paused.
	static bool calm()
	{
		// Both the hint system going idle and time running again are required, within 300 frames.
		return Play.until(() => !Instructor.isBusy && Time.timeScale == 1, 300);
	}

	static System.Func<bool> at(Sea state)
	{
		return () => Game_Seaplane.gState == state;
	}

	// A finger on the control, moved by x, y, held until the condition holds.
	static bool hold(string name, float x, float y, System.Func<bool> condition, int max)
	{
		Play.press(name, true);
		// Buttons are held with 0, 0, so they are pressed without a drag.
		if(x != 0 || y != 0)
		{
			Play.drag(name, x, y);
		}
		bool ok = Play.until(condition, max);
		// The control is released even when the wait timed out.
		Play.press(name, false);
		return ok;
	}

	// Pushes the joystick towards the point, level, at full speed.
	static bool flyTo(Vector3 to, System.Func<bool> arrived, int max)
	{
		// Rotating by minus the heading puts the offset in the aircraft's frame. Facing 90° with
		// the target at +x, (1, 0, 0) becomes (0, 0, 1): straight forward.
		Vector3 way = Quaternion.Euler(0, -plane.eulerAngles.y, 0) * (to - plane.position);
		way.y = 0;
		// Flattened and normalised, so the push is always full strength and height is left to the
		// throttle.
		way = way.normalized;
		return hold("joystick", way.x, way.z, arrived, max);
	}

	// Climbs by about 7.5.
	static void climb()
	{
		Play.press("throttle", true);
		Play.drag("throttle", 0, 0.6f);
		Play.frames(100);
		// Dragging -0.6 undoes the earlier +0.6, centring the throttle before release.
		Play.drag("throttle", 0, -0.6f);
		Play.press("throttle", false);
	}

	// Taps fire and waits until the game takes it.
	static void fire()
	{
		Play.press("btn_fire", true);
		Play.press("btn_fire", false);
		// The game clears pushed once it has taken the tap.
		Assert.True(Play.until(() => !ControlHandler.self.btn_fire.pushed, 100));
	}

	static bool land(string passed)
	{
		return hold("throttle", 0, -0.5f, () => Play.logged(passed), 300);
	}

	[Fact]
	public void tutorialTeachesEachControlThenCompletesInTheDropZone()
	{
		Play.level(0);
		Assert.True(shows("Lift to gain height...", 200));
		Assert.True(ControlHandler.self.throttleStick.gameObject.activeSelf);
		Assert.False(ControlHandler.self.joystick.gameObject.activeSelf);
		Assert.True(hold("throttle", 0, 0.6f, () => Scene.hint() == "Push joystick to move forwards...", 400));
		// Holding the throttle until the next hint raises the aircraft above 14.
		Assert.True(Motorcycle_Controller.altitude > 14);
		Assert.True(hold("joystick", 0, 0.6f, () => Scene.hint() == "Sideways to move left or right...", 300));
		Assert.True(hold("joystick", 0.6f, 0, () => Scene.hint() == "Press to turn left or right...", 300));
		Assert.True(hold("btn_rot_left", 0, 0, () => Scene.hint() == "Fly to the blip on the radar!", 300));
		DeleteTestStuff level = DeleteTestStuff.current;
		Assert.True(Play.onRadar(level.droppoint));
		Assert.True(Play.until(() => level.droppoint.activeSelf, 100));
		Vector3 shot = level.cam_dropzone_targpos.transform.position;
		// The camera moves to within 1 of the drop zone shot before control is given back.
		Assert.True(Play.until(() => (CameraFollow2D.self.transform.position - shot).magnitude < 1, 100));
		Assert.True(calm());
		Assert.True(flyTo(level.droppoint.transform.position, () => Game_Tutorial.state == Game_Tutorial.tutorialState.state_atRadar, 300));
		Play.frames(25);
		Assert.True(LevelManager.playing);
		// After arriving, the level is still playing 25 frames later and passes within 10 more.
		Assert.True(Play.until(() => Play.logged("Level Passed: 0"), 10));
	}

	[Fact]
	public void tutorialWithTiltOnAsksForTilts()
	{
		Play.level(0);
		ControlHandler.tilt_enabled = true;
		Input.acceleration = new Vector3(0, -0.6f, -0.8f);
		// With tilt on, a forward-tilted reading brings the tilt wording and the joystick stays
		// hidden.
		Assert.True(hold("throttle", 0, 0.6f, () => Scene.hint() == "Tilt forwards to move forwards...", 600));
		Assert.False(ControlHandler.self.joystick.gameObject.activeSelf);
		Input.acceleration = new Vector3(0, 0.2f, -0.7f);
		Assert.True(shows("Tilt left or right to move sideways...", 300));
	}

	[Fact]
	public void seaplaneBoardsAtThePickupDockAndLetsOffAtTheExit()
	{
		Play.level(16);
		Assert.True(Play.until(() => Persistent.isToastShowing && Persistent.lastToastText == "[ff0000]Caution: [-]windy weather!", 200));
		BoardingTriggers pickup = BoardingTriggers.pickupTrigger;
		Assert.True(flyTo(pickup.transform.position, () => BoardingTriggers.inPickupArea, 300));
		// Holding the brake inside the pickup area starts docking; the dock's beacons and blip go
		// away.
		Assert.True(hold("btn_brake", 0, 0, at(Sea.pinching), 200));
		Assert.False(Play.onRadar(pickup.gameObject));
		Assert.All(pickup.beacons, b => Assert.False(b.activeSelf));
		Assert.True(Play.until(at(Sea.pickup), 300));
		Vector3 dock = pickup.transform.position + pickup.transform.forward * 0.15f - plane.position;
		// The aircraft docks 0.15 along the dock's forward, within 0.1 horizontally.
		Assert.True(new Vector3(dock.x, 0, dock.z).magnitude < 0.1f);
		Assert.Equal("Passengers are boarding!", Scene.hint());
		Game_Seaplane[] p = Game_Seaplane.cleanupList.ToArray();
		Assert.True(Play.until(() => p[0].myState != Walk.idle, 10));
		float first = Time.time;
		Assert.True(Play.until(() => p[1].myState != Walk.idle, 100));
		// Passengers start about 0.8 seconds apart, checked to one decimal, so the third is still
		// idle.
		Assert.Equal(0.8f, Time.time - first, 1);
		Assert.Equal(Walk.idle, p[2].myState);
		Assert.True(Play.until(at(Sea.flight), 1000));
		Assert.All(p, q => Assert.Equal(Walk.inside, q.myState));
		Assert.True(Play.onRadar(BoardingTriggers.exitTrigger.gameObject));
		Assert.True(flyTo(BoardingTriggers.exitTrigger.transform.position, () => BoardingTriggers.inExitArea, 500));
		Assert.True(hold("btn_brake", 0, 0, at(Sea.unpinching), 200));
		Assert.True(Play.until(at(Sea.dropoff), 300));
		// The boarded count falls to 1 during drop-off while the level keeps playing.
		Assert.True(Play.until(() => Game_Seaplane.numPassengersBoarded == 1, 500));
		Assert.True(LevelManager.playing);
		Assert.True(Play.until(() => Play.logged("Level Passed: 16"), 700));
		Assert.All(p, q => Assert.Equal(Walk.donesies, q.myState));
	}

	[Fact]
	public void seaplaneHoveringOverThePickupDockAfterBoardingStaysThere()
	{
		Play.level(16);
		Assert.True(Play.until(at(Sea.start2), 100) && calm());
		Assert.True(flyTo(BoardingTriggers.pickupTrigger.transform.position, () => BoardingTriggers.inPickupArea, 300));
		Assert.True(hold("btn_brake", 0, 0, at(Sea.pinching), 200));
		Assert.True(Play.until(at(Sea.flight), 1500));
		Vector3 dock = plane.position;
		climb();
		Play.frames(300);
		// After boarding, climbing and 300 frames leave the aircraft more than 3 higher and within
		// 1 horizontally of the dock.
		Assert.True(plane.position.y > dock.y + 3);
		Assert.Equal(Sea.flight, Game_Seaplane.gState);
		Assert.True(LevelManager.playing);
		Assert.True(new Vector3(plane.position.x - dock.x, 0, plane.position.z - dock.z).magnitude < 1);
	}

	[Fact]
	public void seaplaneAtTheExitFirstIsSentBackThenDocksBackwardsAndSkipsBoarding()
	{
		Play.level(16);
		Assert.True(Play.until(at(Sea.start2), 100));
		Play.frames(40);
		// Turns until the heading is within 5° of 180 before flying to the exit.
		Assert.True(hold("btn_rot_left", 0, 0, () => Mathf.Abs(plane.eulerAngles.y - 180) < 5, 150));
		Play.frames(50);
		Assert.True(flyTo(BoardingTriggers.exitTrigger.transform.position, () => BoardingTriggers.inExitArea, 300));
		Play.frames(1);
		Assert.Equal("Nice try... get the passengers!", Scene.hint());
		Assert.True(flyTo(BoardingTriggers.pickupTrigger.transform.position, () => BoardingTriggers.inPickupArea, 300));
		Assert.True(hold("btn_brake", 0, 0, at(Sea.pinching), 200));
		Assert.True(Play.until(at(Sea.pickup), 400));
		// Docking after arriving from the exit first leaves the aircraft backwards, and no one
		// boards.
		Assert.True(Game_Seaplane.planeIsBackwards);
		Play.frames(40);
		Assert.Equal(0, Game_Seaplane.numPassengersBoarded);
		// The condition is never true, so the joystick is held for the full 2 frames; that push
		// alone puts the level in flight with everyone inside.
		hold("joystick", 0, 1, () => false, 2);
		Assert.Equal(Sea.flight, Game_Seaplane.gState);
		Assert.All(Game_Seaplane.cleanupList, q => Assert.Equal(Walk.inside, q.myState));
	}

	[Fact]
	public void missileTargetsExplodeOnceThenTheExitOpensForLanding()
	{
		Play.level(6);
		Assert.True(shows("Destroy the smugglers' vehicles!", 100));
		Vector3 shot = DeleteTestStuff.current.cam_intro_targpos.transform.position;
		Assert.True(Play.until(() => (CameraFollow2D.self.transform.position - shot).magnitude < 1, 100));
		Assert.True(calm());
		Assert.False(ControlHandler.self.btn_fire.gameObject.activeSelf);
		climb();
		Vector3 mid = AirportManager.currentMidPoint.transform.position;
		Assert.True(flyTo(mid, () => Scene.hint() == "Shake or tap to fire!", 100));
		// The fire hint appears within 88 of the midpoint.
		Assert.True((plane.position - mid).magnitude < 88);
		Assert.True(ControlHandler.self.btn_fire.gameObject.activeSelf);
		Assert.True(calm());

		GameObject missile = null;
		for(int i = 0; i < 3; i++)
		{
			// The target is taken before firing, since the central target changes once it is hit.
			Game_Missile target = TargetLocator.most_central_target;
			fire();
			Assert.Equal(2, Game_Missile.numPendingMissiles);
			GameObject m = GameObject.Find("missile(Clone)");
			// The same missile object is reused on every shot.
			Assert.True(missile == null || m == missile);
			missile = m;
			// The missile starts 3.6 to 5.2 units to the side in the aircraft's frame.
			Assert.InRange(Mathf.Abs((Quaternion.Inverse(plane.rotation) * (m.transform.position - plane.position)).x), 3.6f, 5.2f);
			Assert.True(Play.until(() => target.bombed, 100));
			Assert.False(target.GetComponent<Renderer>().enabled);
			Assert.False(Play.onRadar(target.gameObject));
			// The first exploded-tag count goes up by one with each target.
			Assert.Equal(i + 1, Game_Missile.explodedTags[0]);
			if(target.transform.parent.GetComponent<SnapTo>() != null)
			{
				Assert.True(GameObject.Find("static_jeep_2").GetComponent<AIDriver>().smokeObject.activeSelf);
			}
			if(i == 0)
			{
				Transform flames = target.transform.parent.Find("fire(Clone)");
				Assert.Equal(target.transform.position, flames.position);
				// The first target's flames last 124 frames and are gone on the 125th.
				Play.frames(124);
				Assert.True(flames.gameObject.activeSelf);
				Play.frames(1);
				Assert.False(flames.gameObject.activeSelf);
			}
			// Waiting for both missiles to finish keeps the next shot from being refused.
			Assert.True(Play.until(() => Game_Missile.numPendingMissiles == 0, 100));
		}

		BoardingTriggers exit = BoardingTriggers.exitTrigger;
		Assert.False(exit.gameObject.activeSelf);
		// The exit stays shut until the landing hint, then shows with its blip.
		Assert.True(shows("Now land safely!", 40));
		Assert.True(exit.gameObject.activeSelf);
		Assert.True(Play.onRadar(exit.gameObject));
		Assert.True(calm());
		Assert.True(flyTo(exit.transform.position, () => BoardingTriggers.inExitArea, 600));
		Assert.True(land("Level Passed: 6"));
	}

	[Fact]
	public void missileFireIsRefusedLowReloadingOrBusyAndFallsBackToTheLastTarget()
	{
		Play.level(6);
		Assert.True(Play.until(() => LevelScript.shown_hint_intro, 300) && calm());
		Assert.True(flyTo(AirportManager.currentMidPoint.transform.position, () => Scene.hint() == "Shake or tap to fire!", 100));
		Assert.True(calm());
		fire();
		Assert.Equal("Too low!", Persistent.lastToastText);
		// A shot refused for height starts no missiles and no reload timer, which stays at -1.
		Assert.Equal(0, Game_Missile.numPendingMissiles);
		Assert.Equal(-1, Game_Missile.missileTimer);
		climb();
		fire();
		Assert.Equal(2, Game_Missile.numPendingMissiles);
		fire();
		// Firing again while the timer runs is refused as reloading; the timer ends within 40
		// frames.
		Assert.Equal("Reloading...", Persistent.lastToastText);
		Assert.True(Play.until(() => Game_Missile.missileTimer == -1, 40));
		fire();
		// With both missiles still in the air, a third shot is refused.
		Assert.Equal("Wait ...", Persistent.lastToastText);
		Assert.Equal(2, Game_Missile.numPendingMissiles);
		Assert.True(Play.until(() => Game_Missile.numPendingMissiles == 0, 100));
		Game_Missile last = TargetDisplay.lastValidMissileTarget;
		Assert.False(last.bombed);
		Assert.True(hold("btn_rot_left", 0, 0, () => TargetLocator.most_central_target == null, 150));
		Play.frames(5);
		// Turning away until no target is central keeps the last valid target, and firing then
		// hits it.
		Assert.Same(last, TargetDisplay.lastValidMissileTarget);
		fire();
		Assert.True(Play.until(() => last.bombed, 100));
	}

	[Fact]
	public void hercClearsTheBlockageAndDropsBeforeLanding()
	{
		Play.level(3);
		Play.frames(1);
		DeleteTestStuff level = DeleteTestStuff.current;
		BoardingTriggers exit = BoardingTriggers.exitTrigger;
		Assert.Equal("Get to the dropzone!", Persistent.lastToastText);
		Assert.True(Play.onRadar(level.droppoint));
		Assert.False(exit.gameObject.activeSelf);
		Assert.True(calm());
		// After the toast, no hint is showing.
		Assert.Equal("", Scene.hint());
		climb();
		Assert.True(flyTo(exit.transform.position, () => Scene.hint() == "Shake or tap to clear the blockage!", 200));
		Assert.True((plane.position - exit.transform.position).magnitude < 80);
		Assert.True(ControlHandler.self.btn_fire.gameObject.activeSelf);
		Assert.True(calm());
		fire();
		// Clearing the blockage opens the exit with its beacons, yet landing stays shut until the
		// drop.
		Assert.True(Play.until(() => exit.gameObject.activeSelf, 200));
		Assert.All(exit.beacons, b => Assert.True(b.activeSelf));
		Assert.False(level.isMissile);
		Assert.Equal("Now land safely!", Persistent.lastToastText);
		Assert.False(LevelScript.canLand);
		Assert.True(flyTo(level.droppoint.transform.position, () => !level.droppoint.activeSelf, 300));
		Assert.False(Play.onRadar(level.droppoint));
		// Passing through the drop point hides it, and landing opens within 2 frames.
		Assert.True(Play.until(() => LevelScript.canLand, 2));
		Assert.True(Play.onRadar(exit.gameObject));
		Assert.True(flyTo(exit.transform.position, () => BoardingTriggers.inExitArea, 600));
		Assert.True(land("Level Passed: 3"));
	}
}
