/*
 * Each test starts a level with Play.level, drives it through the on-screen controls and then
 * reads the game's static state, the radar blips, the toast, the hint and the log. fly is the
 * workhorse: every frame it turns the gap between the aircraft and a target point into joystick
 * and throttle deflections (axis shapes the sideways part, move applies both), and it stops when a
 * caller's condition holds. near and at are the usual stop conditions: near needs the aircraft
 * nearly stopped at a point, while at checks only where an object sits. Steps within a test depend
 * on counters and flags left by earlier steps, so their order matters.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The levels where the aircraft collects, carries or flies through things: magnet, nudge, hoops,
/// rescue and transport.
/// </summary>
public class CarryTests
{
	/// <summary>
	/// Flies with the throttle and the joystick, steering by eye towards the point each frame (the
	/// levels face +z, so the joystick's x is world x and its y world z), until done holds; then lets
	/// go of both with the throttle back in the middle. A hidden control cannot be touched.
	/// </summary>
	static bool fly(float x, float y, float z, Func<bool> done, int max = 1500)
	{
		// The controls are fetched once; move skips a hidden one, so a hint that hides a stick
		// simply leaves it alone.
		ControlStick js = ControlHandler.self.joystick, th = ControlHandler.self.throttleStick;
		bool ok = Play.until(() =>
		{
			// The gap is recomputed every frame, so the push shrinks as the aircraft closes in;
			// the aircraft's own heading is never used.
			Vector3 d = new Vector3(x, y, z) - Motorcycle_Controller.self.transform.position;
			move("joystick", js, axis(d.x), axis(d.z));
			// Height maps to throttle at 0.25 per unit: 2 units below the target gives 0.5 up, and
			// 4 or more saturates at 1. Unlike axis, this has no dead-zone floor.
			move("throttle", th, 0, Mathf.Clamp(d.y * 0.25f, -1, 1));
			// done is tested after the controls move, so the last frame still gets its push.
			return done();
		}, max);
		// The throttle is centred before release so it is let go at 0, not at whatever the last
		// height gap set.
		move("throttle", th, 0, 0);
		Play.press("throttle", false);
		Play.press("joystick", false);
		// False when done never held within max frames; the controls are released in that case
		// too.
		return ok;
	}

	/// <summary>
	/// A push of 0.75 per unit away, never under the joystick's dead zone while more than 0.3 off.
	/// </summary>
	static float axis(float d)
	{
		// Traced: a gap of 7 gives 7 × 0.75 / 14 = 0.375, 14 gives 0.75, and 18.7 or more clamps
		// to 1.
		float s = Mathf.Clamp(d * 0.75f / 14, -1, 1);
		// A gap of 0.5 gives 0.027, which is raised to 0.11; a gap under 0.3 gives 0.
		return Mathf.Abs(d) < 0.3f ? 0 : Mathf.Sign(s) * Mathf.Max(Mathf.Abs(s), 0.11f);
	}

	/// <summary>
	/// Play.drag is used as a relative move here, so subtracting the current value turns the wanted
	/// position into the needed offset.
	/// </summary>
	static void move(string name, ControlStick stick, float x, float y)
	{
		if(!stick.gameObject.activeInHierarchy)
		{
			return;
		}
		if(!stick.pressed)
		{
			Play.press(name, true);
		}
		Play.drag(name, x - stick.value.x, y - stick.value.y);
	}

	static bool near(float x, float y, float z)
	{
		Vector3 d = new Vector3(x, y, z) - Motorcycle_Controller.self.transform.position;
		// Both closeness and speed are required, so a fly ending on near stops only once the
		// aircraft has settled at the point, not while passing through it.
		return d.magnitude < 0.6f && Motorcycle_Controller.self.body.velocity.magnitude < 0.5f;
	}

	static bool at(GameObject go, float x, float y, float z)
	{
		// At 0.15 tolerance with no speed check, this only confirms where an object came to rest.
		return (go.transform.position - new Vector3(x, y, z)).magnitude < 0.15f;
	}

	/// <summary>
	/// Lands on the exit pad (at 0, 0, 60 on every level) and waits for the passed menu.
	/// </summary>
	static void landAtExit(int level)
	{
		// The exit pad is at height 0, so the throttle keeps pulling down until the pass is
		// logged.
		Assert.True(fly(0, 0, 60, () => Play.logged("Level Passed: " + level)));
		Assert.Equal("menu_passed", MooManager.self.currentMenu.name);
	}

	static Game_Magnet pin(string name)
	{
		// Returns null if no pin has that name; callers dereference the result directly.
		return Game_Magnet.cleanupList.Find(p => p.name == name);
	}

	[Fact]
	public void magnetLevelCollectsThePinsDropsThemAndLands()
	{
		Play.level(14);
		GameObject drop = DeleteTestStuff.current.droppoint;
		Assert.Equal(3, MeshRadar.blips.FindAll(b => b.target.GetComponent<Game_Magnet>() != null).Count);
		Assert.True(fly(15, 1.9f, 30, () => pin("pin_3").currentState == Game_Magnet.PinState.stuck));
		Assert.DoesNotContain(MeshRadar.blips, b => b.target == pin("pin_3").gameObject);
		// The pickup trigger is expected to jump onto the next pin within 5 frames of one
		// sticking.
		Assert.True(Play.until(() => BoardingTriggers.pickupTrigger.transform.position == pin("pin_1").transform.position, 5));
		Assert.True(fly(-15.3f, 1.9f, 30.1f, () => Game_Magnet.numLifted == 3));
		// The drop point must stay hidden for at least 38 frames after the third lift and then
		// appear within 4 more.
		Play.frames(38);
		Assert.False(drop.activeSelf);
		Assert.True(Play.until(() => drop.activeSelf, 4));
		Assert.Equal("Get to the drop zone!", Scene.hint());
		Assert.True(fly(30, 1.9f, 40, () => Game_Magnet.hadValidDropoff));
		Assert.True(Play.until(() => Scene.hint() == "Make your way to the exit landing zone!", 300));
		Play.frames(100);
		// Every pin must end resting at the drop point, 0.25 above the ground.
		foreach(Game_Magnet p in Game_Magnet.cleanupList)
		{
			Assert.True(at(p.gameObject, 30, 0.25f, 40));
		}
		landAtExit(14);
	}

	[Fact]
	public void magnetDropBeforeEveryPinIsOnTellsToCollectFirst()
	{
		Play.level(14);
		Assert.True(fly(15, 1.9f, 30, () => Game_Magnet.numLifted == 1));
		// A drop with one pin of three gives the toast but neither counts as a valid drop-off nor
		// allows landing.
		Assert.True(fly(30, 1.9f, 40, () => Persistent.lastToastText == "Collect everything first!"));
		Assert.False(Game_Magnet.hadValidDropoff);
		Assert.False(LevelScript.canLand);
	}

	[Fact]
	public void nudgeLevelKnocksOverEachTowerAndLands()
	{
		Play.level(7);
		Play.frames(5);
		// It stands on its wrecking ball, with its gear off the ground.
		Assert.True(Motorcycle_Controller.self.onGround);
		GameObject first = GameObject.Find("nudge_1");
		Transform piece = first.transform.Find("piece");
		Assert.Contains(MeshRadar.blips, b => b.target == first);
		// Stopping 20 units short of the tower lines up a straight, full-speed run at it.
		Assert.True(fly(-10, 1.7f, 30, () => near(-10, 1.7f, 30)));
		// Straight on at full speed.
		Assert.True(fly(-10, 1.7f, 50, () => Game_Nudge.numNudged == 1, 200));
		Assert.Equal("Get the next one!", Persistent.lastToastText);
		// A counted knock swaps the tower's collider material, detaches its piece with its own
		// Rigidbody, lights the smoke and removes its blip.
		Assert.Same(Persistent.self.mat_notslippy, first.GetComponent<Collider>().material);
		Assert.Null(piece.parent);
		Assert.NotNull(piece.GetComponent<Rigidbody>());
		Assert.True(first.GetComponent<Game_Nudge>().mySmokeObject.activeSelf);
		Assert.DoesNotContain(MeshRadar.blips, b => b.target == first);
		Assert.True(fly(-10, 1.7f, 30, () => near(-10, 1.7f, 30)));
		Assert.True(fly(10, 1.7f, 30, () => near(10, 1.7f, 30)));
		Assert.True(fly(10, 1.7f, 50, () => Game_Nudge.numNudged == 2, 200));
		Assert.False(LevelScript.canLand);
		// Landing opens only some frames after the second knock, within 60.
		Assert.True(Play.until(() => LevelScript.canLand, 60));
		Assert.True(BoardingTriggers.exitTrigger.gameObject.activeSelf);
		// Round the standing towers.
		Assert.True(fly(13, 1.7f, 36, () => near(13, 1.7f, 36)));
		Assert.True(fly(13, 1.7f, 60, () => near(13, 1.7f, 60)));
		landAtExit(7);
	}

	[Fact]
	public void nudgeCountsOnlyHardHitsOnTowersThatCount()
	{
		Play.level(7);
		Play.frames(120);
		// A slow push and a fast hit on the inert one: neither counts, but the fast one tosses it.
		GameObject inert = GameObject.Find("nudge_inert");
		Transform piece = inert.transform.Find("piece");
		// Done requires both having passed z 45.5 and being settled near 45.6, so this is a slow
		// push that stops against the inert tower.
		Assert.True(fly(0, 1.7f, 47.5f, () => Motorcycle_Controller.self.transform.position.z > 45.5f && near(0, 1.7f, 45.6f)));
		// The piece is still parented, so the slow push did not topple it.
		Assert.Same(inert.transform, piece.parent);
		Assert.True(fly(0, 1.7f, 40, () => near(0, 1.7f, 40)));
		// The run-up from 40 is the fast hit; it detaches the piece but is still not counted.
		Assert.True(fly(0, 1.7f, 60, () => piece.parent == null, 200));
		Assert.Equal(0, Game_Nudge.numNudged);
		Assert.NotEqual("Get the next one!", Persistent.lastToastText);
	}

	[Fact]
	public void hoopsLevelCountsEachHoopOnceThenOpensTheExit()
	{
		Play.level(5);
		Renderer first = GameObject.Find("hoop_1").GetComponent<Renderer>();
		Assert.Same(Instructor.self.mat_loop_disabled, first.material);
		Assert.True(fly(0, 5, 30, () => near(0, 5, 30)));
		Assert.Same(Instructor.self.mat_loop_enabled, first.material);
		// Back through the same hoop: still one of two.
		Assert.True(fly(0, 5, 20, () => near(0, 5, 20)));
		Assert.False(LoopScript.did_get_all_loops);
		Assert.False(LevelScript.canLand);
		Assert.True(fly(10, 8, 35, () => near(10, 8, 35)));
		Assert.True(fly(10, 8, 50, () => LoopScript.did_get_all_loops));
		// Landing is allowed one frame after the last hoop, not on the same frame.
		Play.frames(1);
		Assert.True(LevelScript.canLand);
		Assert.True(BoardingTriggers.exitTrigger.gameObject.activeSelf);
		Assert.Equal(BoardingTriggers.exitTrigger.transform.position, BoardingTriggers.pickupTrigger.transform.position);
		Assert.Equal("Now land safely!", Persistent.lastToastText);
		landAtExit(5);
	}

	static int count(Game_Seaplane.charState state)
	{
		return Game_Seaplane.cleanupList.FindAll(s => s.myState == state).Count;
	}

	[Fact]
	public void rescueLevelPicksUpTheSoldiersDropsThemAndLands()
	{
		Play.level(1);
		Play.frames(2);
		Assert.Equal(3, count(Game_Seaplane.charState.idle));
		Assert.Contains(MeshRadar.blips, b => b.target == Game_Seaplane.cleanupList[0].gameObject);
		// Height 1.2 brings the rope low enough for all three soldiers to grab it.
		Assert.True(fly(-20, 1.2f, 30, () => Game_Seaplane.numHangersOn == 3));
		Assert.Equal("Get to the dropzone!", Persistent.lastToastText);
		Assert.True(fly(-20, 4, 30, () => near(-20, 4, 30)));
		Assert.Equal(3, count(Game_Seaplane.charState.doingRope));
		// Climbing straight up lifts every soldier above 2.
		Assert.True(Game_Seaplane.cleanupList.TrueForAll(s => s.transform.position.y > 2));
		Assert.True(fly(30, 4, 40, () => LevelScript.canLand));
		Assert.Equal(3, count(Game_Seaplane.charState.donesies));
		Assert.True(Game_Seaplane.cleanupList.TrueForAll(s => s.transform.position.y == 0));
		Assert.Equal("Make your way to the exit landing zone!", Scene.hint());
		landAtExit(1);
	}

	[Fact]
	public void rescueDropWithSomeSoldiersLeftKeepsTheExitShut()
	{
		Play.level(1);
		// Nobody on the rope: the drop zone does nothing.
		Assert.True(fly(30, 4, 40, () => near(30, 4, 40)));
		Assert.NotEqual("Get the next one!", Persistent.lastToastText);
		// Down beside the first two, out of the third's reach, and straight up again.
		Assert.True(fly(-24, 4, 30, () => near(-24, 4, 30)));
		// Done needs both two soldiers on the rope and the aircraft on the ground, so it lands
		// beside them.
		Assert.True(fly(-21.8f, 0, 30, () => Game_Seaplane.numHangersOn == 2 && Motorcycle_Controller.self.onGround));
		Assert.True(fly(-21.8f, 4, 30, () => near(-21.8f, 4, 30)));
		Assert.Equal(2, Game_Seaplane.numHangersOn);
		// Dropping two gives the "next one" toast, keeps landing shut and leaves one soldier idle.
		Assert.True(fly(30, 4, 40, () => count(Game_Seaplane.charState.donesies) == 2));
		Assert.Equal("Get the next one!", Persistent.lastToastText);
		Assert.False(LevelScript.canLand);
		Assert.Equal(1, count(Game_Seaplane.charState.idle));
	}

	[Fact]
	public void transportLevelCarriesEachVehicleToItsSpotAndLands()
	{
		Play.level(10);
		DeleteTestStuff level = DeleteTestStuff.current;
		GameObject jeep1 = DeleteTestStuff.cachedFind("static_jeep_1"), jeep3 = DeleteTestStuff.cachedFind("static_jeep_3");
		Assert.Same(jeep1, level.targetObjects[0]);
		Assert.True(at(jeep1, -20, 0.7f, 35));
		Assert.Same(level.landingObject[0], jeep1.GetComponent<Game_Grabbing>().landingObject);
		Assert.Equal("static_lorry_3", jeep3.transform.parent.name);
		// The third jeep rides on a lorry with no body of its own until it is grabbed.
		Assert.Null(jeep3.GetComponent<Rigidbody>());
		Assert.True(fly(-20, 2.6f, 35, () => Game_Grabbing.currentGrabbable != null));
		Assert.Same(jeep1, Game_Grabbing.currentGrabbable.gameObject);
		// The grab ends at the drop spot, where the jeep must settle at x 28.
		Assert.True(fly(30, 3.5f, 40, () => Game_Grabbing.currentGrabbable == null));
		Assert.True(at(jeep1, 28, 0.7f, 40));
		Assert.Equal("Get the next one!", Persistent.lastToastText);
		Assert.False(LevelScript.canLand);
		Assert.True(fly(-30, 3.5f, 50, () => Game_Grabbing.currentGrabbable != null));
		// Grabbing the third jeep detaches it from its lorry.
		Assert.Null(jeep3.transform.parent);
		Assert.True(fly(30, 3.5f, 40, () => LevelScript.canLand));
		Assert.True(at(jeep3, 32, 0.7f, 40));
		landAtExit(10);
	}
}
