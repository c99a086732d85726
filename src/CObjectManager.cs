using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene component that ticks every registered CObject each frame and shows only those within 40
/// units of the player's aircraft (CObject.s_isNearPlayer); with no aircraft they are all hidden.
/// Hidden objects stay registered, so they come back when the aircraft nears them.
/// </summary>
public class CObjectManager : MonoBehaviour
{
	public static List<CObject> objects = new List<CObject>();
	
	public static void registerObject(CObject inObject)
	{
		if(!objects.Contains(inObject))
		{
			objects.Add(inObject);
		}
	}
	
	void Update()
	{
		if(Motorcycle_Controller.playerCar != null)
		{
			CObject.lastPlayerVec = Motorcycle_Controller.playerCar.transform.position;
		}
		
		for(int i = objects.Count - 1; i > -1; i--)
		{
			CObject each = objects[i];
			if(each == null)
			{
				objects.RemoveAt(i);
				continue;
			}
			if(each.showMesh(CObject.s_isNearPlayer(each.transform)))
			{
				each.Tick();
			}
		}
	}
}
