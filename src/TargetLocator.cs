using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's missile targets. Each registers itself (Game_Missile.Start) and is put on the
/// radar; once every one has exploded, the exit countdown starts (Game_Missile.preShowEnd).
/// </summary>
public class TargetLocator : MonoBehaviour
{
	static List<Game_Missile> targets = new List<Game_Missile>();
	static bool calledEnd = false;

	public static void registerTarget(Game_Missile inTarget)
	{
		if(targets.IndexOf(inTarget) == -1)
			targets.Add(inTarget);

		MeshRadar.registerTarget(inTarget.gameObject, true, false, false);
	}

	public static int numTargsExploded()
	{
		int count = 0;
		foreach(Game_Missile targ in targets)
		{
			if(targ != null && targ.bombed)
				++ count;
		}
		return count;
	}

	/// <summary>
	/// Called after each hit; starts the end only once per level.
	/// </summary>
	public static void checkAllExploded()
	{
		if(! calledEnd && targets.Count > 0 && numTargsExploded() == targets.Count)
		{
			calledEnd = true;
			Game_Missile.preShowEnd();
		}
	}

	/// <summary>
	/// The live target most central in front of the aircraft, or null when none is in front.
	/// </summary>
	public static Game_Missile most_central_target
	{
		get
		{
			Transform plane = Motorcycle_Controller.self.transform;
			return findCentral(plane.position, plane.forward, plane.up * -1);
		}
	}

	/// <summary>
	/// Bearings are compared level with the ground (the part along inDown taken off), so a target
	/// far below but straight ahead counts as central; only targets in front count.
	/// </summary>
	public static Game_Missile findCentral(Vector3 inFrom, Vector3 inForward, Vector3 inDown)
	{
		Vector3 ahead = level(inForward, inDown).normalized;

		Game_Missile best = null;
		float bestDot = 0;
		foreach(Game_Missile targ in targets)
		{
			if(targ == null || targ.bombed)
				continue;

			float dot = Vector3.Dot(level(targ.transform.position - inFrom, inDown).normalized, ahead);
			if(dot > bestDot)
			{
				best = targ;
				bestDot = dot;
			}
		}
		return best;
	}

	static Vector3 level(Vector3 inVec, Vector3 inDown)
	{
		return inVec - inDown * Vector3.Dot(inVec, inDown);
	}

	public static void cleanup()
	{
		targets.Clear();
		calledEnd = false;
	}
}
