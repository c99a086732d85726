/*
 * Checks the AI-driven and player-driven vehicles of levels 40 and 41 in the shared scene, with
 * each test loading its level through Play.level, which resets state first. Vehicles are fetched
 * through DeleteTestStuff.cachedFind, which also returns the inactive jeep. Progress is read from
 * AIDriver.currentTarget and the Rigidbody, waiting with Play.until instead of fixed frame counts
 * where timing can vary.
 */
using UnityEngine;
using Xunit;

public class VehicleTests
{
	static GameObject vehicle(string name)
	{
		return DeleteTestStuff.cachedFind(name);
	}

	[Fact]
	public void aiVehiclesAreParkedOrHiddenOnLoadDriveTheirRouteAndStopWhenCleared()
	{
		Play.level(40);
		GameObject lorry = vehicle("static_lorry_1");
		AIDriver driver = lorry.GetComponent<AIDriver>();
		Assert.True(lorry.activeSelf && driver.enabled && lorry.GetComponent<CarScript>().enabled);
		Assert.True(Play.onRadar(lorry));
		// The lorry starts at x 40, z 0, while the second jeep is parked inactive at y -40 and
		// left off the radar.
		Assert.Equal(40f, lorry.transform.position.x, 1);
		Assert.Equal(0f, lorry.transform.position.z, 1);
		GameObject jeep = vehicle("static_jeep_2");
		Assert.False(jeep.activeSelf);
		Assert.Equal(new Vector3(0, -40, 0), jeep.transform.position);
		Assert.False(Play.onRadar(jeep));

		// The route's first waypoint is at (40, 40): the lorry drives up to it on the ground, then on.
		Assert.True(Play.until(() => driver.currentTarget == 1, 600));
		// Still at y 0.7, its resting height, on reaching the waypoint, so it stayed on the
		// ground.
		Assert.Equal(0.7f, lorry.transform.position.y, 1);
		// x falling below 20 shows it has turned away from the waypoint toward the next one.
		Assert.True(Play.until(() => lorry.transform.position.x < 20, 400));

		// Clearing the level disables both the driver and the car script.
		LevelManager.ClearLevel();
		Assert.False(driver.enabled);
		Assert.False(lorry.GetComponent<CarScript>().enabled);
	}

	[Fact]
	public void thePlayerDrivesTheJeepWithTheThrottleAndJoystickAndCrashesOffTheEdge()
	{
		Play.level(41);
		GameObject jeep = vehicle("static_jeep_1");
		Assert.Same(jeep, DeleteTestStuff.driveObject);
		Rigidbody body = jeep.GetComponent<Rigidbody>();

		Play.press("throttle", true);
		// Pressing the throttle and dragging it up by 0.6 drives the jeep forward along +z, with
		// the follow camera kept near its posTargFixed child.
		Play.drag("throttle", 0, 0.6f);
		Play.frames(50);
		Assert.True(jeep.transform.position.z > 18);
		Assert.Equal(0.7f, jeep.transform.position.y, 1);
		Transform spot = jeep.transform.Find("posTargFixed");
		Assert.True((CameraFollow2D.self.transform.position - spot.position).magnitude < 5);

		// Between 0.44 and 0.55 the brakes hold it.
		Play.drag("throttle", 0, -0.6f);
		Play.frames(30);
		Assert.True(body.velocity.magnitude < 0.1f);

		// A second -0.6 drag sends the jeep backward faster than 10 along its own z, while the
		// joystick turns it to a yaw above 300 degrees.
		Play.drag("throttle", 0, -0.6f);
		Play.press("joystick", true);
		Play.drag("joystick", 0.5f, 0);
		Play.frames(50);
		Assert.True(jeep.transform.InverseTransformDirection(body.velocity).z < -10);
		Assert.True(jeep.transform.eulerAngles.y > 300);
		Play.press("joystick", false);

		// Left reversing, the jeep leaves the edge: it ends below y 0.5, and the level fails with
		// a "Driving" reason.
		Assert.True(Play.until(() => !LevelManager.playing, 1000));
		Assert.True(jeep.transform.position.y < 0.5f);
		Assert.True(Play.logged("Level Failed: Driving"));
	}

	[Fact]
	public void startWaypointsFollowTargetIncrementAndARouteThatDoesNotLoopEndsBraked()
	{
		Play.fresh();
		// The level prefab is edited before loading so the spawned copy takes the changed fields.
		// The prefab outlives the test, so the finally block restores them.
		DeleteTestStuff prefab = ((GameObject)Resources.Load("lev_40", typeof(GameObject))).GetComponent<DeleteTestStuff>();
		prefab.targetIncrement = true;
		prefab.loopLorry1 = false;
		prefab.pathJeep2 = prefab.pathLorry3 = "route_lorry_1";
		try
		{
			Play.level(40);
		}
		finally
		{
			prefab.targetIncrement = false;
			prefab.loopLorry1 = true;
			prefab.pathJeep2 = prefab.pathLorry3 = string.Empty;
		}
		AIDriver lorry = vehicle("static_lorry_1").GetComponent<AIDriver>();
		// With targetIncrement on, the lorry starts at target 2, the jeep given the lorry's route
		// at 1, and the third lorry at 0.
		Assert.Equal(2, lorry.currentTarget);
		Assert.Equal(1, vehicle("static_jeep_2").GetComponent<AIDriver>().currentTarget);
		Assert.Equal(0, vehicle("static_lorry_3").GetComponent<AIDriver>().currentTarget);

		// Without looping, the lorry stops at target 4 and is still there 150 frames later,
		// braking, not accelerating and almost at rest.
		Assert.True(Play.until(() => lorry.currentTarget == 4, 1500));
		Play.frames(150);
		Assert.True(lorry.brakeDown && !lorry.accelDown);
		Assert.True(lorry.GetComponent<Rigidbody>().velocity.magnitude < 0.5f);
		Assert.Equal(4, lorry.currentTarget);
	}

	[Fact]
	public void aCarUpsideDownForMoreThanTwentyStepsIsRighted()
	{
		Play.level(40);
		GameObject lorry = vehicle("static_lorry_1");
		lorry.transform.rotation = Quaternion.Euler(0, 0, 180);
		Play.frames(20);
		// After 20 frames upside down it is still flipped; two frames later it is upright, so the
		// righting acts only past 20 steps.
		Assert.True(Vector3.Dot(lorry.transform.up, Vector3.up) < 0);
		Play.frames(2);
		Assert.True(Vector3.Dot(lorry.transform.up, Vector3.up) > 0.9f);
	}
}
