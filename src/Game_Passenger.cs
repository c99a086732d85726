using UnityEngine;

/// <summary>
/// Rescue levels. The soldiers are the level's Game_Seaplane passengers, whose own update does
/// nothing away from seaplane levels; their rope states are driven from here. A soldier the
/// aircraft comes within pickupReach of climbs to the rope (gettingRope) and hangs below the
/// aircraft (doingRope). In the drop zone every soldier on the rope is let go and delivered
/// (donesies). Once all are delivered the exit opens, and landing there completes the level
/// through LevelScript.
/// </summary>
public class Game_Passenger : MonoBehaviour
{
	const float pickupReach = 2f;
	const float ropeLength = 1f;
	const float ropeSpacing = 0.3f;

	/// <summary>
	/// Runs from both LevelScript and Persistent, so twice per physics step; a second run only
	/// moves the climbers a little faster.
	/// </summary>
	public static void fixedTick()
	{
		if(!LevelScript.validState() || !DeleteTestStuff.current.isRescue)
		{
			return;
		}
		Transform plane = Motorcycle_Controller.self.transform;
		int onRope = 0;
		foreach(Game_Seaplane soldier in Game_Seaplane.cleanupList)
		{
			if(soldier == null)
			{
				continue;
			}
			if(soldier.myState == Game_Seaplane.charState.idle)
			{
				if(!soldier.gameObject.activeSelf)
				{
					// Game_Seaplane.Start hides passengers until boarding; rescued soldiers wait in
					// view from the start.
					soldier.gameObject.SetActive(true);
					MeshRadar.registerTarget(soldier.gameObject, true, false, false);
				}
				if((soldier.transform.position - plane.position).magnitude < pickupReach)
				{
					if(Game_Seaplane.numHangersOn == 0)
					{
						MeshRadar.registerTarget(DeleteTestStuff.current.droppoint, false, true, false);
						Persistent.Toast("Get to the dropzone!");
					}
					MeshRadar.removeTarget(soldier.gameObject);
					soldier.myState = Game_Seaplane.charState.gettingRope;
				}
			}
			if(soldier.myState == Game_Seaplane.charState.gettingRope || soldier.myState == Game_Seaplane.charState.doingRope)
			{
				// Hangers line up down the rope in list order.
				Vector3 ropePoint = plane.position - (Vector3.up * (ropeLength + (ropeSpacing * onRope)));
				onRope++;
				if(soldier.myState == Game_Seaplane.charState.gettingRope)
				{
					soldier.transform.position += (ropePoint - soldier.transform.position) * 0.2f;
					if((ropePoint - soldier.transform.position).magnitude < 0.05f)
					{
						soldier.myState = Game_Seaplane.charState.doingRope;
					}
				}
				else
				{
					soldier.transform.position = ropePoint;
				}
			}
		}
	}

	/// <summary>
	/// The soldiers on the rope let go and land straight below, at the drop zone's height.
	/// </summary>
	public static void attemptDrop()
	{
		if(Game_Seaplane.numHangersOn == 0)
		{
			return;
		}
		Vector3 ground = DeleteTestStuff.current.droppoint.transform.position;
		bool allDelivered = true;
		foreach(Game_Seaplane soldier in Game_Seaplane.cleanupList)
		{
			if(soldier == null)
			{
				continue;
			}
			if(soldier.myState == Game_Seaplane.charState.gettingRope || soldier.myState == Game_Seaplane.charState.doingRope)
			{
				soldier.transform.position = new Vector3(soldier.transform.position.x, ground.y, soldier.transform.position.z);
				soldier.myState = Game_Seaplane.charState.donesies;
			}
			if(soldier.myState != Game_Seaplane.charState.donesies)
			{
				allDelivered = false;
			}
		}
		MeshRadar.removeTarget(DeleteTestStuff.current.droppoint);
		if(allDelivered)
		{
			Game_Grabbing.openExit();
		}
		else
		{
			Persistent.Toast("Get the next one!");
		}
	}

	/// <summary>
	/// Nothing is kept here: the soldiers and their states go with Game_Seaplane.cleanUp, which
	/// ClearLevel also calls.
	/// </summary>
	public static void cleanUp()
	{
	}
}
