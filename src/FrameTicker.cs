using UnityEngine;

/// <summary>
/// Frame ticking state; Persistent tells it when the back screen covers the game.
/// </summary>
public class FrameTicker : MonoBehaviour
{
	public static bool inBackScreen = false;
	
	public static void doBackScreen(bool inVal)
	{
		inBackScreen = inVal;
	}
}
