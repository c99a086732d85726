/*
 * Writes a per-frame debug readout into this object's GUIText: details of each current touch, or
 * else two frame counters.
 */
using UnityEngine;

public class LastTouch : MonoBehaviour 
{
	public static int lastTouch = 0;
 	public static int lastScreen = 0;
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touches.Length > 0)
		{
			// A touch resets lastScreen, so it shows frames since the last touch. On a touch frame
			// it reaches 1 after the increment below.
			lastScreen = 0;
		}
		if (Input.touches.Length > 0)
		{
			string stringer = "Control " + lastTouch;
			
			stringer = stringer + "len: " + Input.touches.Length + "\n";
			
			for (int i = 0; i < Input.touches.Length; i++)
			{
				
				stringer = stringer + i + ": " + Input.touches[i].fingerId + " " + Input.touches[i].position + " | " + Input.touches[i].deltaTime +
				" " + Input.touches[i].phase + "\n";
			}
			GetComponent<GUIText>().text = stringer;
		}
		else
		{
			GetComponent<GUIText>().text = "Control: " + lastTouch + "\nScreen: " + lastScreen;
		}
		
		lastScreen++;
		// This class increments it every frame and never resets it.
		lastTouch++;
	}
}
