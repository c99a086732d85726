using UnityEngine;

/// <summary>
/// Shown while a level loads. LevelManager.LoadLevel only records the level; the next Update of
/// this screen builds it, once per load. LoadingComplete hides the screen.
/// </summary>
public class Moo_LoadingScreen : MooMenu {
	public static Moo_LoadingScreen self;
	
	static bool loadPending = false;
	
	void Awake() {
		self = this;
	}
	
	public static void show() {
		MooManager.hideAllMenus();
		self.popUp();
		loadPending = true;
	}
	
	void Update() {
		if(loadPending) {
			loadPending = false;
			LevelManager.continueLoading();
		}
	}
}
