using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Explosions: each is a copy of Persistent.self.sourceFire, whose Fire component hides it after
/// 125 fixed steps. They stay until cleanUp.
/// </summary>
public class MissileHandler : MonoBehaviour
{
	static List<GameObject> fires = new List<GameObject>();

	/// <summary>
	/// The fire is parented to inParent (null for the world), so it moves with whatever carried the
	/// exploded target.
	/// </summary>
	public static void fireAt(Vector3 inPosition, Transform inParent)
	{
		GameObject fire = (GameObject)Instantiate(Persistent.self.sourceFire);

		fire.transform.position = inPosition;
		fire.transform.parent = inParent;
		fire.SetActive(true);

		fires.Add(fire);
	}

	public static void cleanUp()
	{
		foreach(GameObject fire in fires)
		{
			if(fire != null)
				Destroy(fire);
		}

		fires.Clear();
	}
}
