using UnityEngine;

/// <summary>
/// Transport levels: DeleteTestStuff adds one to each target vehicle. The aircraft picks a vehicle
/// up by coming within grabReach of it, carries it hanging below, and drop() (the drop zone)
/// sets it down on its landingObject. Once every target is delivered the exit opens, and landing
/// there completes the level through LevelScript.
/// </summary>
public class Game_Grabbing : MonoBehaviour
{
	/// <summary>
	/// The vehicle the aircraft is carrying, or null.
	/// </summary>
	public static Game_Grabbing currentGrabbable;
	const float grabReach = 2.5f;
	const float carryDrop = 1.5f;

	/// <summary>
	/// Where the vehicle is set down; the drop zone itself when empty.
	/// </summary>
	public GameObject landingObject;
	/// <summary>
	/// Name of the vehicle this one rides on (DeleteTestStuff.parentJeep), or empty.
	/// </summary>
	public string carriedBy;
	bool delivered;

	public static void fixedTick()
	{
		if(!LevelScript.validState() || !DeleteTestStuff.current.isTransport)
		{
			return;
		}
		Transform plane = Motorcycle_Controller.self.transform;
		if(currentGrabbable != null)
		{
			currentGrabbable.transform.position = plane.position - (Vector3.up * carryDrop);
			currentGrabbable.transform.eulerAngles = new Vector3(0f, plane.eulerAngles.y, 0f);
			return;
		}
		foreach(GameObject target in DeleteTestStuff.current.targetObjects)
		{
			Game_Grabbing gg = target.GetComponent<Game_Grabbing>();
			if(gg != null && !gg.delivered && (target.transform.position - plane.position).magnitude < grabReach)
			{
				gg.grab();
				return;
			}
		}
	}

	void grab()
	{
		if(!string.IsNullOrEmpty(carriedBy))
		{
			// A vehicle riding on another has no Rigidbody of its own; this gives it one back and
			// takes it off its carrier.
			DeleteTestStuff.unparentJeep(name);
			carriedBy = string.Empty;
		}
		GetComponent<Rigidbody>().isKinematic = true;
		// The driver stops for good, so the vehicle stays where it is set down.
		GetComponent<AIDriver>().setWaypointString(string.Empty);
		MeshRadar.removeTarget(gameObject);
		MeshRadar.registerTarget(DeleteTestStuff.current.droppoint, false, true, false);
		currentGrabbable = this;
		Persistent.Toast("Get to the dropzone!");
	}

	public void drop()
	{
		GameObject spot = (landingObject != null) ? landingObject : DeleteTestStuff.current.droppoint;
		transform.position = spot.transform.position + (Vector3.up * 0.1f);
		transform.rotation = spot.transform.rotation;
		release();
		delivered = true;
		currentGrabbable = null;
		MeshRadar.removeTarget(DeleteTestStuff.current.droppoint);
		foreach(GameObject target in DeleteTestStuff.current.targetObjects)
		{
			Game_Grabbing gg = target.GetComponent<Game_Grabbing>();
			if(gg != null && !gg.delivered)
			{
				Persistent.Toast("Get the next one!");
				return;
			}
		}
		openExit();
	}

	void release()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		body.isKinematic = false;
		body.velocity = Vector3.zero;
		body.angularVelocity = Vector3.zero;
	}

	/// <summary>
	/// All delivered: the exit opens for landing, as on rescue levels too.
	/// </summary>
	public static void openExit()
	{
		LevelScript.canLand = true;
		BoardingTriggers.exitTrigger.gameObject.SetActive(true);
		BoardingTriggers.exitTrigger.showBeacons();
		MeshRadar.registerTarget(BoardingTriggers.exitTrigger.gameObject);
		if(DeleteTestStuff.showTutorial || DeleteTestStuff.forceShowExit)
		{
			Persistent.Toast("");
			Instructor.flashTimed("Make your way to the exit landing zone!");
			CameraFollow2D.updatePositions(BoardingTriggers.exitTrigger.transform, DeleteTestStuff.current.cam_exit_targpos.transform, true);
			if(DeleteTestStuff.current.doHeavy_land)
			{
				CameraFollow2D.doHeavyReturn();
			}
		}
		else
		{
			Persistent.Toast("Now land safely!");
		}
	}

	/// <summary>
	/// A vehicle still in the air drops when the level is cleared; DeleteTestStuff.cleanup then
	/// removes the components themselves.
	/// </summary>
	public static void cleanUp()
	{
		if(currentGrabbable != null)
		{
			currentGrabbable.release();
		}
		currentGrabbable = null;
	}
}
