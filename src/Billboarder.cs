using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turns its object to face the game camera. Persistent.LateUpdate turns every live one through
/// StaticUpdate.
/// </summary>
public class Billboarder : MonoBehaviour
{
	public static List<Billboarder> billboards = new List<Billboarder>();
	
	void Start()
	{
		billboards.Add(this);
	}
	
	public static void StaticUpdate()
	{
		if(CameraFollow2D.self == null)
		{
			return;
		}
		Transform cam = CameraFollow2D.self.transform;
		// Destroyed entries compare equal to null and are dropped; walking backwards keeps the
		// indices valid.
		for(int i = billboards.Count - 1; i > -1; i--)
		{
			if(billboards[i] == null)
			{
				billboards.RemoveAt(i);
			}
			else
			{
				billboards[i].transform.forward = cam.forward;
			}
		}
	}
}
