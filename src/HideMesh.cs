/*
 * Hides an object at start by disabling its renderer, and also its collider when the object is
 * named walkway_cube; isTesting always returns false.
 */
using UnityEngine;

public class HideMesh : MonoBehaviour 
{
	
	public static bool isTesting
	{
		get
		{
			return false;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		if(!isTesting)
		{
			if(GetComponent<Renderer>())
			{
				GetComponent<Renderer>().enabled = false;
			}
			
			if (name =="walkway_cube" && GetComponent<Collider>() != null)
			{
				GetComponent<Collider>().enabled = false;
			}
		}	
	}
}
