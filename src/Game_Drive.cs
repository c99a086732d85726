using UnityEngine;

/// <summary>
/// The driving level (41). DeleteTestStuff hands static_jeep_1 to the player as driveObject and
/// points the camera at it; CarScript, which runs every physics step, turns ControlHandler's
/// throttle and joystick into the jeep's controls and fails the level when the jeep falls below y
/// 0.5. So nothing here needs a tick.
/// </summary>
public class Game_Drive : MonoBehaviour
{
	/// <summary>
	/// Stops the player's jeep, which stays in the shared world, and takes it back from the player.
	/// </summary>
	public static void cleanup()
	{
		if(DeleteTestStuff.driveObject != null)
		{
			Rigidbody body = DeleteTestStuff.driveObject.GetComponent<Rigidbody>();
			if(body != null)
			{
				body.velocity = Vector3.zero;
				body.angularVelocity = Vector3.zero;
			}
			DeleteTestStuff.recursiveSlowWheels(DeleteTestStuff.driveObject.transform);
		}
		DeleteTestStuff.driveObject = null;
	}
}
