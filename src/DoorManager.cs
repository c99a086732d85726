/*
 * Holds scene references to a house's doors, its cupboard doors and two water objects, and poses
 * each door by setting only its local Y rotation. The first instance to Start becomes the static
 * self that every static method reads. Later instances log an error and leave self unchanged.
 * resetDoors and openAll move every group to closed or open together and check self first, while
 * the single openDoor_ methods and enableWater assume self and their targets are assigned.
 */
using UnityEngine;

public class DoorManager : MonoBehaviour
{
	public static DoorManager self;
	public GameObject door_bedroom;
	public GameObject door_bathroom;
	public GameObject door_cupboard;
	public GameObject door_downstairs;
	public GameObject door_cupboards_topfront_left;
	public GameObject door_cupboards_topfront_right;
	public GameObject door_cupboards_topback_left;
	public GameObject door_cupboards_topback_right;
	public GameObject door_cupboards_bottomfront_left;
	public GameObject door_cupboards_bottomfront_middle;
	public GameObject door_cupboards_bottomfront_right;
	public GameObject door_cupboards_bottomback_left;
	public GameObject door_cupboards_bottomback_middle;
	public GameObject door_cupboards_bottomback_right;
	public GameObject water_top;
	public GameObject water_bottom;
	
	public void Start()
	{
		Debug.Log("doormanager starting...");
		// self is assigned in Start, so calls made before the first Start find it null; resetDoors
		// and openAll then only log.
		if(self == null)
		{
			self = this;
		}
		else
		{
			Debug.LogError("DoorManager.Start(): Attempt to start more than one instance!");
		}
	}
	
	public static void resetDoors()
	{
		if(self != null)
		{
			openDoor_Bathroom(false);
			openDoor_BottomBack(false);
			openDoor_BottomBack(false);
			openDoor_BottomFront(false);
			openDoor_Cupboard(false);
			openDoor_Downstairs(false);
			openDoor_Bedroom(false);
			openDoor_TopBack(false);
			openDoor_TopFront(false);
			enableWater(false);
		}
		else
		{
			Debug.Log("Doormanager.resetDoors(): self var is null!");
		}
	}
	
	public static void openAll()
	{
		if(self != null)
		{
			openDoor_Bathroom(true);
			openDoor_BottomBack(true);
			openDoor_BottomBack(true);
			openDoor_BottomFront(true);
			openDoor_Cupboard(true);
			openDoor_Bedroom(true);
			openDoor_Downstairs(true);
			openDoor_TopBack(true);
			openDoor_TopFront(true);
			enableWater(true);
		}
		else
		{
			Debug.Log("Doormanager.openAll(): self var is null!");
		}
	}

	/// <summary>
	/// Open angles are local Y degrees specific to each door, and negative values swing the other
	/// way; closed is always 0.
	/// </summary>
	public static void openDoor_BottomFront(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_cupboards_bottomfront_left, 129f);
			setAngle(self.door_cupboards_bottomfront_middle, -64f);
			setAngle(self.door_cupboards_bottomfront_right, -100f);
		}
		else
		{
			setAngle(self.door_cupboards_bottomfront_left, 0f);
			setAngle(self.door_cupboards_bottomfront_middle, 0f);
			setAngle(self.door_cupboards_bottomfront_right, 0f);
		}
	}
	
	public static void openDoor_BottomBack(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_cupboards_bottomback_left, 12f);
			setAngle(self.door_cupboards_bottomback_middle, 12f);
			setAngle(self.door_cupboards_bottomback_right, -11f);
		}
		else
		{
			setAngle(self.door_cupboards_bottomback_left, 0f);
			setAngle(self.door_cupboards_bottomback_middle, 0f);
			setAngle(self.door_cupboards_bottomback_right, 0f);
		}
	}
	
	public static void openDoor_TopFront(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_cupboards_topfront_left, 123f);
			setAngle(self.door_cupboards_topfront_right, -106f);
		}
		else
		{
			setAngle(self.door_cupboards_topfront_left, 0f);
			setAngle(self.door_cupboards_topfront_right, 0f);
		}
	}
	
	public static void openDoor_TopBack(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_cupboards_topback_left, 106f);
			setAngle(self.door_cupboards_topback_right, -123f);
		}
		else
		{
			setAngle(self.door_cupboards_topback_left, 0f);
			setAngle(self.door_cupboards_topback_right, 0f);
		}
	}
	
	public static void openDoor_Bedroom(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_bedroom, 90f);
		}
		else
		{
			setAngle(self.door_bedroom, 0f);
		}
	}
	
	public static void openDoor_Bathroom(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_bathroom, 288f);
		}
		else
		{
			setAngle(self.door_bathroom, 0f);
		}
	}
	
	public static void openDoor_Cupboard(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_cupboard, 240f);
		}
		else
		{
			setAngle(self.door_cupboard, 0f);
		}		
	}
	
	public static void openDoor_Downstairs(bool inVal)
	{
		if(inVal == true)
		{
			setAngle(self.door_downstairs, 84f);
		}
		else
		{
			setAngle(self.door_downstairs, 0f);
		}		
	}
	
	/// <summary>
	/// Both water objects are switched together with the same value.
	/// </summary>
	public static void enableWater(bool inVal)
	{
		if(inVal == true)
		{
			setEnabled(self.water_top, true);
			setEnabled(self.water_bottom, true);
		}
		else
		{
			setEnabled(self.water_top, false);
			setEnabled(self.water_bottom, false);
		}
	}
	
	/// <summary>
	/// Overwrites all three local Euler angles, so any X or Z tilt set in the scene is zeroed;
	/// inObject must not be null.
	/// </summary>
	public static void setAngle(GameObject inObject, float inAngle)
	{
		inObject.transform.localEulerAngles = new Vector3(0f, inAngle, 0f);
	}
	
	/// <summary>
	/// Uses SetActive, so hiding a water object also deactivates its children.
	/// </summary>
	public static void setEnabled(GameObject inObject, bool inEnabled)
	{
		inObject.gameObject.SetActive(inEnabled);
	}
}
