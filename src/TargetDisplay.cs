using UnityEngine;

/// <summary>
/// Shows which target a missile would go for: the marker sits on the target in sight and is
/// hidden when there is none. The last target in sight is kept for firing when none is.
/// </summary>
public class TargetDisplay : MonoBehaviour
{
	public static TargetDisplay self;
	public static Game_Missile lastValidMissileTarget;

	public GameObject marker;

	void Awake()
	{
		self = this;
	}

	public static void showTargets(GameObject inViewer, Vector3 inForward, Vector3 inDown)
	{
		Game_Missile targ = TargetLocator.findCentral(inViewer.transform.position, inForward, inDown);

		if(targ != null)
			lastValidMissileTarget = targ;

		if(self != null)
		{
			self.marker.SetActive(targ != null);
			if(targ != null)
				self.marker.transform.position = targ.transform.position;
		}
	}

	public static void cleanup()
	{
		lastValidMissileTarget = null;

		if(self != null)
			self.marker.SetActive(false);
	}
}
