using UnityEngine;

/// <summary>
/// Holds missile targets on a vehicle: this object follows the vehicle named bubbleNuts (e.g.
/// "static_jeep_1") and the targets are its children. When such a target explodes, Game_Missile
/// takes the vehicle off the radar and sets it smoking.
/// </summary>
public class SnapTo : MonoBehaviour
{
	public string bubbleNuts;

	GameObject vehicle;

	void Start()
	{
		vehicle = DeleteTestStuff.cachedFind(bubbleNuts);
	}

	void LateUpdate()
	{
		if(vehicle != null)
		{
			transform.position = vehicle.transform.position;
			transform.rotation = vehicle.transform.rotation;
		}
	}
}
