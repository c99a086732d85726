using UnityEngine;

/// <summary>
/// The mission briefing, typed out by BriefReader over the game. Play loads the mission; back
/// closes it and returns to the flight (or to the intro when asked to).
/// </summary>
public class Moo_Brief : MooMenu {
	public static Moo_Brief self;
	
	static bool backReturnsToMenu = false;
	
	/// <summary>
	/// True from show until the brief closes, so also while the back screen is over it.
	/// </summary>
	public static bool showing = false;
	
	void Awake() {
		self = this;
	}
	
	public static void show(bool backButtonReturnsToMenu) {
		backReturnsToMenu = backButtonReturnsToMenu;
		BriefReader.setValuesForLevel(LevelManager.briefCache);
		MooManager.hideAllMenus();
		MooHud.hideEverything();
		self.popUp();
		showing = true;
	}
	
	public override void popDown(bool returnToMenuBelow) {
		base.popDown(returnToMenuBelow);
		showing = false;
	}
	
	public void playClicked() {
		popDown(false);
		LevelManager.loadFromBrief();
	}
	
	public void backClicked() {
		popDown(false);
		if(backReturnsToMenu) {
			Moo_Intro.show();
		} else if(LevelManager.playing) {
			MooHud.showGameStuff();
		}
	}
}
