using UnityEngine;

/// <summary>
/// The back screen that Escape (Android's back key) opens over the game: Persistent.showBackScreen
/// pops it up, resume closes it.
/// </summary>
public class Moo_BackScreen : MooMenu {
	public void resumeClicked() {
		Persistent.hideBackScreen();
	}
}
