using UnityEngine;

/// <summary>
/// The title menu, shown when the game starts. Play goes straight into free play.
/// </summary>
public class Moo_Intro : MooMenu {
	public static Moo_Intro self;
	
	void Awake() {
		self = this;
	}
	
	public static void show() {
		MooManager.hideAllMenus();
		self.popUp();
	}
	
	public void playClicked() {
		LevelManager.LoadLevel(LevelManager.freeplayID);
	}
}
