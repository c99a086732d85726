/*
 * Ends the level with a crash and a failure reason when a jeep-layer object enters this trigger.
 * With noLorries set, visible building blocks also crash the level, and lorries do not.
 */
using UnityEngine;
// makes the level blow up when jeep reaches this point

public class KaboomTrigger : MonoBehaviour {

	public bool noLorries = false;
	public string reasonString = ("You ran out of time!");
	
	void OnTriggerEnter (Collider obj)
	{
		
		if (LevelManager.playing)
		{
			string tagString = obj.gameObject.tag;
			string nameString = obj.gameObject.name;
			
			if (obj.gameObject.layer == LayerMask.NameToLayer("Jeep"))
			{
				// A jeep-layer hit crashes the level unless the object's name contains "lorry" and
				// noLorries is set.
				if (!obj.gameObject.name.ToLower().Contains("lorry") || !noLorries)
				{
					Moo_LevelFailed.reasonString = reasonString;
					LevelManager.LevelCrash();
				}
			}
			
			// The building block must have an enabled Renderer, so hidden blocks do not count.
			if (noLorries && 
				obj.gameObject.name.Contains("buildingblock") &&
				obj.GetComponent<Renderer>() != null &&
				obj.GetComponent<Renderer>().enabled)
			{
				Moo_LevelFailed.reasonString = reasonString;
				LevelManager.LevelCrash();	
			}
		}
	}
}
