/*
 * Checks world objects in the shared scene: coins, boats, parachuters, fires, grass, hidden
 * renderers, doors, the frame-rate and touch readouts, tilt control and the low-quality switch.
 * Most tests load level 40. Where an object acts only near the aircraft, the test flies it away
 * along +x with flyRightUntil and waits for the change. Most objects a test adds are destroyed
 * before it ends, some in finally blocks, because the scene and its statics are kept for the whole
 * run.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Lifts the aircraft a little and flies it along +x with the joystick held until the condition holds.
	/// </summary>
	static bool flyRightUntil(System.Func<bool> condition, int max)
	{
		// Throttle up by 0.3 for 50 frames lifts the aircraft, and the opposite drag brings the
		// throttle back before release, so only the held joystick moves it on.
		Play.press("throttle", true);
		Play.drag("throttle", 0, 0.3f);
		Play.frames(50);
		Play.drag("throttle", 0, -0.3f);
		Play.press("throttle", false);
		Play.press("joystick", true);
		Play.drag("joystick", 1, 0);
		return Play.until(condition, max);
	}

	[Fact]
	public void aCoinIsShownAndSpinsOnlyNearTheAircraft()
	{
		Play.fresh();
		GameObject coin = GameObject.Find("coin");
		// No coin exists until a level loads.
		Assert.Null(coin);
		Play.level(40);
		Play.frames(1);
		coin = GameObject.Find("coin");
		CObject obj = coin.GetComponent<CObject>();
		// The coin counts as an active mover while the aircraft is near it.
		Assert.Contains(obj, CObject.activeMoverList);
		Assert.True(coin.GetComponent<Renderer>().enabled);
		Vector3 was = coin.transform.position;
		float yaw = coin.transform.eulerAngles.y;
		// One spinning under an offset parent bobs over its own place.
		GameObject stand = new GameObject("stand");
		stand.transform.position = new Vector3(3, 2, 8);
		GameObject spinner = new GameObject("spinner");
		spinner.transform.parent = stand.transform;
		spinner.transform.localPosition = Vector3.zero;
		// The spinner sits at the stand's (3, 2, 8). After ten frames its x stays 3 and its y is a
		// little above 2, so the bob is added to its own place, not to the origin.
		spinner.AddComponent<CObject>().m_spins = true;
		Play.frames(10);
		Assert.NotEqual(yaw, coin.transform.eulerAngles.y);
		Assert.NotEqual(was.y, coin.transform.position.y);
		// The coin has both turned and bobbed, staying between y 1 and 1.25.
		Assert.InRange(coin.transform.position.y, 1f, 1.25f);
		Assert.Equal(3f, spinner.transform.position.x, 3);
		Assert.InRange(spinner.transform.position.y, 2.01f, 2.25f);
		Object.Destroy(stand);

		// Once the aircraft is past x 40, the coin is deactivated and drops out of
		// activeMoverList.
		Assert.True(flyRightUntil(() => !coin.activeSelf, 400));
		Assert.True(Motorcycle_Controller.self.transform.position.x > 40);
		Assert.DoesNotContain(obj, CObject.activeMoverList);
	}

	[Fact]
	public void coinsHideWhileAMissionRunsAndObjectsMarkedForMissionsGo()
	{
		Play.level(40);
		Play.frames(1);
		GameObject coin = GameObject.Find("coin");
		// Setting currentMission hides coins on the next frame. A new CObject flagged
		// m_destroyInMissionMode is destroyed within a frame, which crate == null detects through
		// Unity's overloaded equality.
		MissionManager.currentMission = new GameObject("mission").AddComponent<MissionManager>();
		try
		{
			Play.frames(1);
			Assert.False(coin.activeSelf);
			GameObject crate = new GameObject("crate");
			crate.AddComponent<CObject>().m_destroyInMissionMode = true;
			Play.frames(1);
			Assert.True(crate == null);
		}
		finally
		{
			// Cleared in finally so a failed assertion doesn't leave later tests in mission mode;
			// the coin returns a frame later.
			Object.Destroy(MissionManager.currentMission.gameObject);
			MissionManager.currentMission = null;
		}
		Play.frames(1);
		Assert.True(coin.activeSelf);
	}

	[Fact]
	public void boatsMoveAndAreResetOnLoadParachutersSinkAndGoAndFiresHide()
	{
		Play.level(40);
		Transform boat = BoatScript.boats[0].transform;
		// On load the first boat is back at (-60, 0, -60). After 50 frames it has moved 2 units
		// and turned 2 degrees.
		Assert.True((boat.position - new Vector3(-60, 0, -60)).magnitude < 0.1f);
		Play.frames(50);
		Assert.Equal(2f, (boat.position - new Vector3(-60, 0, -60)).magnitude, 1);
		Assert.Equal(2f, boat.eulerAngles.y, 1);

		// The scene's parachuter timed out long ago; one dropped now sways and sinks, then goes.
		Assert.Null(GameObject.Find("parachuter"));
		GameObject chuter = new GameObject("chuter");
		chuter.transform.position = new Vector3(0, 30, 0);
		chuter.AddComponent<Parachuter>();
		Play.frames(50);
		// Dropped at y 30, it sinks about 10 in 50 frames while leaning in x, and 70 frames later
		// it has been destroyed.
		Assert.InRange(chuter.transform.position.y, 19.5f, 20.5f);
		Assert.NotEqual(0f, chuter.transform.eulerAngles.x);
		Play.frames(70);
		Assert.True(chuter == null);

		// A target blown up leaves a fire for 125 fixed steps of game time (a hint may pause it).
		Play.level(6);
		// Timing starts only once timeScale is back to 1.
		Assert.True(Play.until(() => Time.timeScale == 1, 400));
		float start = Time.time;
		GameObject.Find("target_1").GetComponent<Game_Missile>().health = 0;
		// The fire clone is looked up right after health is set, with no frame run between.
		GameObject fire = GameObject.Find("fire(Clone)");
		Assert.True(Play.until(() => !fire.activeSelf, 1500));
		// Worked: 2.5 s of Time.time over 125 fixed steps means 0.02 s per step.
		Assert.Equal(2.5f, Time.time - start, 1);

		// During level 6 the boat has moved far from its start, so the reset on the next load can
		// be seen.
		Assert.True((boat.position - new Vector3(-60, 0, -60)).magnitude > 5);
		// A boat destroyed since (as by a scene reload) leaves the list on the next load.
		BoatScript gone = new GameObject("gone").AddComponent<BoatScript>();
		Play.frames(1);
		Object.Destroy(gone.gameObject);
		Play.level(40);
		Assert.True((boat.position - new Vector3(-60, 0, -60)).magnitude < 0.1f);
		Assert.DoesNotContain(gone, BoatScript.boats);
	}

	[Fact]
	public void grassEmitsOneSizedParticlePerPositionDrawnWithinAHundred()
	{
		Play.level(40);
		GameObject grass = GameObject.Find("grass");
		FastGrass fg = grass.GetComponent<FastGrass>();
		Particle[] particles = grass.GetComponent<ParticleEmitter>().particles;
		// The four grass positions give one particle each, sized 0.5 to 0.75, with its centre at
		// half its size above the ground.
		Assert.Equal(4, particles.Length);
		for(int i = 0; i < 4; i++)
		{
			Assert.InRange(particles[i].size, 0.5f, 0.75f);
			Assert.Equal(fg.xPositions[i], particles[i].position.x);
			Assert.Equal(particles[i].size / 2, particles[i].position.y, 3);
			Assert.Equal(fg.zPositions[i], particles[i].position.z);
		}
		ParticleRenderer r = grass.GetComponent<ParticleRenderer>();
		Assert.True(r.enabled);
		Assert.Equal(4, r.uvTiles.Length);
		// The renderer is disabled once the aircraft is more than 100 units from the grass.
		Assert.True(flyRightUntil(() => !r.enabled, 800));
		Assert.True((Motorcycle_Controller.self.transform.position - grass.transform.position).magnitude > 100);
	}

	[Fact]
	public void hiddenMeshesAndSpritesStayHiddenAndTheFirstPlaysSignGoesAfterTwoPlays()
	{
		Play.level(40);
		Play.frames(1);
		Assert.False(GameObject.Find("hidden_mesh").GetComponent<Renderer>().enabled);
		GameObject walkway = GameObject.Find("walkway_cube");
		// The walkway keeps both its renderer and collider off.
		Assert.False(walkway.GetComponent<Renderer>().enabled);
		Assert.False(walkway.GetComponent<Collider>().enabled);
		UISprite sprite = GameObject.Find("hidden_sprite").GetComponent<UISprite>();
		sprite.fillAmount = 1;
		Play.frames(1);
		// A fillAmount forced to 1 is back at 0 one frame later, with the sprite type Filled.
		Assert.Equal(0f, sprite.fillAmount);
		Assert.Equal(UIBasicSprite.Type.Filled, sprite.type);

		Assert.NotNull(GameObject.Find("first_plays_sign"));
		Assert.DoesNotContain("NumPlaysConditional", Play.run("", "frames 5\n"));
		// The saved play count comes from the prefs file, one tab-separated key and value per
		// line. With none, nothing is logged; with 3, the sign's message reports it.
		Assert.Contains("NumPlaysConditional - Consider removing - Num plays: 3", Play.run("numPlays\t3\n", "frames 5\n"));
	}

	[Fact]
	public void doorsOpenAllAndResetAndOnlyTheFirstManagerIsKept()
	{
		Play.fresh();
		DoorManager doors = DoorManager.self;
		DoorManager.openAll();
		// openAll swings each door to its open angle, 90 for the bedroom and 129 for the lower
		// front-left cupboard, and shows both water objects; resetDoors sets them back to 0 and
		// hides the water.
		Assert.Equal(90f, doors.door_bedroom.transform.localEulerAngles.y, 1);
		Assert.Equal(129f, doors.door_cupboards_bottomfront_left.transform.localEulerAngles.y, 1);
		Assert.True(doors.water_top.activeSelf && doors.water_bottom.activeSelf);
		DoorManager.resetDoors();
		Assert.Equal(0f, doors.door_bedroom.transform.localEulerAngles.y, 1);
		Assert.Equal(0f, doors.door_cupboards_bottomfront_left.transform.localEulerAngles.y, 1);
		Assert.False(doors.water_top.activeSelf || doors.water_bottom.activeSelf);

		// A copied DoorManager logs a warning on Start, and DoorManager.self stays the first one.
		GameObject second = (GameObject)Object.Instantiate(doors.gameObject);
		Play.frames(1);
		Assert.Same(doors, DoorManager.self);
		Assert.True(Play.logged("DoorManager.Start(): Attempt to start more than one instance!"));
		Object.Destroy(second);
	}

	[Fact]
	public void theFrameRateAndTouchesAreShown()
	{
		Play.fresh();
		TextMesh fps = GameObject.Find("HUDFPS").GetComponent<TextMesh>();
		fps.text = "";
		Play.frames(25);
		// The text is emptied first so that a fresh value is seen; 50.00 is the rate of one frame
		// per 0.02 s.
		Assert.Equal("50.00 FPS", fps.text);

		GUIText touches = GameObject.Find("LastTouch").GetComponent<GUIText>();
		// With two touches the readout lists the count and one line per touch index; with none it
		// shows a control number and Screen: 3.
		Input.SetTouchCount(2);
		Play.frames(1);
		Assert.StartsWith("Control ", touches.text);
		Assert.Contains("len: 2\n0: 0 ", touches.text);
		Assert.Contains("1: 1 ", touches.text);
		Input.SetTouchCount(0);
		Play.frames(3);
		Assert.Matches("^Control: \\d+\nScreen: 3$", touches.text);
	}

	[Fact]
	public void withTiltOnTheDeviceFliesTheAircraftAndTheJoystickDoesNot()
	{
		Play.level(40);
		ControlHandler.tilt_enabled = true;
		Input.acceleration = new Vector3(0, -0.64f, -0.77f);
		// Under tilt, the joystick drag inside flyRightUntil is ignored and this acceleration
		// counts as level, so only the throttle lifts the aircraft and it then hovers almost
		// still.
		Assert.True(flyRightUntil(() => Motorcycle_Controller.altitude > 2, 100));
		Play.frames(100);
		Assert.True(Motorcycle_Controller.self.body.velocity.magnitude < 0.5f);

		// Adding 0.3 in x tilts it right, carrying the aircraft past x 3 and TiltQuat.xPos above
		// 0.3.
		Input.acceleration = new Vector3(0.3f, -0.64f, -0.77f);
		Play.frames(100);
		Assert.True(Motorcycle_Controller.self.transform.position.x > 3);
		Assert.True(TiltQuat.self.xPos > 0.3f);

		// With tilt off, a left-and-up joystick drag moves it more than 3 units along +z.
		ControlHandler.tilt_enabled = false;
		float z = Motorcycle_Controller.self.transform.position.z;
		Play.press("joystick", true);
		Play.drag("joystick", -1, 1);
		Play.frames(50);
		Assert.True(Motorcycle_Controller.self.transform.position.z > z + 3);
	}

	[Fact]
	public void tiltHasItsCalibrationDeadzonesAndSmoothing()
	{
		Play.level(40);
		ControlHandler.tilt_enabled = true;
		// Held at the calibration angle, or tilted less than the deadzones, counts as level.
		Input.acceleration = new Vector3(0.1f, -0.6f, -0.8f);
		Play.frames(200);
		Assert.Equal(0f, TiltQuat.self.xPos, 2);
		Assert.Equal(0f, TiltQuat.self.yPos, 2);
		// Past the range the target is 1; each frame closes 0.02 * 2 of the gap.
		Input.acceleration = new Vector3(0.6f, -0.6f, -0.8f);
		Play.frames(1);
		// Worked: xPos starts at 0 and the target is 1, so one frame gives 0 + 0.02 * 2 * (1 - 0)
		// = 0.04. After 200 more frames it has reached 1, and horzAmount and rightDown follow it.
		Assert.Equal(0.04f, TiltQuat.self.xPos, 2);
		Play.frames(200);
		Assert.Equal(1f, TiltQuat.self.xPos, 2);
		Assert.Equal(1f, ControlHandler.horzAmount, 2);
		Assert.True(ControlHandler.rightDown);
	}

	[Fact]
	public void aSlowFirstSecondSwitchesToLowQuality()
	{
		// The frames command's second value sets the frame time. At 0.04 s for 30 frames the
		// detected rate is 24.99 and the status ends in low quality; at the default frame time it
		// does not.
		string slow = Play.run("", "frames 30 0.04\nstatus\n");
		Assert.Contains("Detected Framerate: 24.99", slow);
		Assert.EndsWith("hint \"\" low quality", slow.Trim());
		Assert.EndsWith("hint \"\"", Play.run("", "frames 60\nstatus\n").Trim());
	}
}
