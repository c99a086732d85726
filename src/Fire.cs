/*
 * Counts fixed-update steps and deactivates its GameObject once the count passes the threshold.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
	int fixedFrameCount = 0;
	
	void FixedUpdate()
	{
		fixedFrameCount++;
		if(fixedFrameCount > 124.816)
		{
			gameObject.SetActive(false);
		}
	}
}
