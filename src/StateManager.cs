using UnityEngine;

/// <summary>
/// Keeps whether the back screen is open; Persistent reports it opening and closing.
/// </summary>
public class StateManager : MonoBehaviour
{
	public static bool backScreenOpen = false;
	
	public static void backScreenOpened()
	{
		backScreenOpen = true;
	}
	
	public static void backScreenClosed()
	{
		backScreenOpen = false;
	}
}
