using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One hoop on a hoop level, on the trigger tagged "HoopTrigger" that BodyTrigger reports. Each
/// hoop counts once; the exit opens (Game_Hoopy) when every hoop of the level has been flown
/// through.
/// </summary>
public class LoopScript : MonoBehaviour
{
	static List<LoopScript> hoops = new List<LoopScript>();
	static int numGot = 0;

	bool got = false;

	/// <summary>
	/// False while the level has no hoops registered yet.
	/// </summary>
	public static bool did_get_all_loops
	{
		get
		{
			return hoops.Count > 0 && numGot == hoops.Count;
		}
	}

	void Start()
	{
		hoops.Add(this);

		GetComponent<Renderer>().material = Instructor.self.mat_loop_disabled;
	}

	public void planeContact()
	{
		if(got)
			return;

		got = true;
		++ numGot;

		GetComponent<Renderer>().material = Instructor.self.mat_loop_enabled;
	}

	public static void reset()
	{
		hoops.Clear();
		numGot = 0;
	}
}
