using UnityEngine;

/// <summary>
/// The airport points of the loaded level, found by name when it loads: the end point (where the
/// landing trigger goes), the mid point (where the pickup trigger goes) and the wind point (set
/// only on windy levels). A point the level lacks stays null.
/// </summary>
public class AirportManager
{
	public static GameObject currentEndPoint;
	public static GameObject currentMidPoint;
	public static GameObject currentWindPoint;
	
	public static void findPoints(Transform inLevel)
	{
		currentEndPoint = findInTransform(inLevel, "airport_end");
		currentMidPoint = findInTransform(inLevel, "airport_mid");
		currentWindPoint = findInTransform(inLevel, "airport_wind");
	}
	
	/// <summary>
	/// Depth-first search of everything below inTransform, inactive objects included, for an exact
	/// name. inTransform itself is not checked.
	/// </summary>
	public static GameObject findInTransform(Transform inTransform, string inName)
	{
		foreach(Transform child in inTransform)
		{
			if(child.name == inName)
			{
				return child.gameObject;
			}
			GameObject found = findInTransform(child, inName);
			if(found != null)
			{
				return found;
			}
		}
		return null;
	}
}
