using UnityEngine;

/// <summary>
/// Shown when a level is failed, with the reason the failing code left in reasonString.
/// LevelManager.ClearLevel puts the default back for the next level.
/// </summary>
public class Moo_LevelFailed : MooMenu {
	public static Moo_LevelFailed self;
	
	public static string reasonStringDefault = "Mission failed!";
	public static string reasonString = reasonStringDefault;
	
	public MooSubText reasonText;
	
	void Awake() {
		self = this;
	}
	
	public static void show() {
		MooManager.hideAllMenus();
		self.reasonText.text = reasonString;
		self.popUp();
	}
	
	public void retryClicked() {
		LevelManager.restartLevel();
	}
}
