using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The computer driver beside each CarScript. CarScript reads the flags below every physics step.
/// The driver aims at the waypoints of its route in order and stops at the last one unless doLoop
/// is set. With no route every flag stays off, so a parked vehicle rolls to rest and the player's
/// jeep on the driving level takes its controls from CarScript alone.
/// </summary>
public class AIDriver : MonoBehaviour
{
	public bool accelDown;
	public bool revDown;
	public bool leftDown;
	public bool rightDown;
	public bool handbrakeDown;
	public bool brakeDown;
	/// <summary>
	/// 0..1 of the car's steering range. CarScript turns right or left by it.
	/// </summary>
	public float lastTurnAmount;
	/// <summary>
	/// Index of the waypoint being driven to.
	/// </summary>
	public int currentTarget;
	/// <summary>
	/// Waypoint indices where the vehicle waits while it still carries an item: a vehicle with
	/// Game_Grabbing parented onto it (DeleteTestStuff.parentJeep). It drives on once the item is
	/// lifted off.
	/// </summary>
	public List<int> pauseForItem = new List<int>();
	public bool doLoop = true;
	/// <summary>
	/// A waypoint counts as reached within this flat distance.
	/// </summary>
	public float arriveDistance = 2f;
	/// <summary>
	/// Shown while the vehicle smokes; optional.
	/// </summary>
	public GameObject smokeObject;

	CarScript car;
	List<Transform> waypoints = new List<Transform>();
	bool smoking;

	public void initialise(CarScript inCar)
	{
		car = inCar;
	}

	/// <summary>
	/// The route is the GameObject of that name in the level; its children in order are the
	/// waypoints. An empty string clears the route.
	/// </summary>
	public void setWaypointString(string inString)
	{
		waypoints.Clear();
		if(inString == string.Empty)
		{
			return;
		}
		GameObject route = GameObject.Find(inString);
		if(route != null)
		{
			foreach(Transform t in route.transform)
			{
				waypoints.Add(t);
			}
		}
	}

	/// <summary>
	/// A smoking vehicle has been knocked out (its target was destroyed) and stops where it is.
	/// </summary>
	public void setSmokeState(bool inSmoke)
	{
		smoking = inSmoke;
		if(smokeObject != null)
		{
			smokeObject.SetActive(inSmoke);
		}
	}

	void FixedUpdate()
	{
		accelDown = false;
		revDown = false;
		leftDown = false;
		rightDown = false;
		handbrakeDown = false;
		brakeDown = false;
		if(waypoints.Count == 0)
		{
			return;
		}
		if(currentTarget >= waypoints.Count && doLoop)
		{
			currentTarget = 0;
		}
		if(smoking || currentTarget >= waypoints.Count)
		{
			brakeDown = true;
			return;
		}
		Vector3 toTarget = waypoints[currentTarget].position - transform.position;
		toTarget.y = 0f;
		if(toTarget.magnitude < arriveDistance)
		{
			if(pauseForItem.Contains(currentTarget) && carryingItem())
			{
				brakeDown = true;
				return;
			}
			currentTarget++;
			return;
		}
		// The heading error in degrees, positive to the right. CarScript turns the wheels by
		// lastTurnAmount of its range, which is at most m_steerMax.
		Vector3 local = transform.InverseTransformDirection(toTarget);
		float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
		lastTurnAmount = Mathf.Clamp01(Mathf.Abs(angle) / car.m_steerMax);
		rightDown = angle > 0f;
		leftDown = angle < 0f;
		accelDown = true;
	}

	bool carryingItem()
	{
		foreach(Transform t in transform)
		{
			if(t.GetComponent<Game_Grabbing>() != null)
			{
				return true;
			}
		}
		return false;
	}
}
