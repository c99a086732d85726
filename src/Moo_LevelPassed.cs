using UnityEngine;

/// <summary>
/// Shown when a level is passed. Next returns to free play; retry plays the level again.
/// </summary>
public class Moo_LevelPassed : MooMenu {
	public static Moo_LevelPassed self;
	
	void Awake() {
		self = this;
	}
	
	public static void show() {
		MooManager.hideAllMenus();
		self.popUp();
	}
	
	public void nextClicked() {
		LevelManager.doNextLevelAndInvokeRateScreen();
	}
	
	public void retryClicked() {
		LevelManager.restartLevel();
	}
}
