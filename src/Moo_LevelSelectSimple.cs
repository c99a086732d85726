using UnityEngine;

/// <summary>
/// The level select. Only its way back into free play is used.
/// </summary>
public class Moo_LevelSelectSimple : MooMenu {
	/// <summary>
	/// Loads the free-play level. resetPosition starts it at the airport even if the aircraft has a
	/// place to come back to; false (as after a passed mission) leaves that to the aircraft. There
	/// is no rate screen in this build, so invokeRateScreen has no effect.
	/// </summary>
	public static void forceSandbox(bool resetPosition, bool invokeRateScreen) {
		if(resetPosition) {
			DeleteTestStuff.resetPositionWhenReturningToFreeplay = true;
		}
		LevelManager.LoadLevel(LevelManager.freeplayID);
	}
}
