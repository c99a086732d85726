using UnityEngine;

/// <summary>
/// The in-game HUD: radar, speedometer and altimeter, shown and hidden together with the
/// on-screen controls.
/// </summary>
public class MooHud : MonoBehaviour {
	public static MooHud self;
	
	public GameObject radar_quad;
	public GameObject velo_quad;
	public GameObject altimeter_quad;
	
	/// <summary>
	/// 0 while the HUD and controls are up, 2 once hideEverything has taken them down. Instructor
	/// moves its hint panel to the bottom of the screen while it is 2.
	/// </summary>
	public static int gameStuffHidden = 0;
	
	void Awake() {
		self = this;
	}
	
	public static void hide(GameObject inObject) {
		if(inObject != null) {
			inObject.SetActive(false);
		}
	}
	
	public static void show(GameObject inObject) {
		if(inObject != null) {
			inObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Takes down the whole game HUD and the controls, e.g. for a menu or a full-screen hint.
	/// </summary>
	public static void hideEverything() {
		hide(self.radar_quad);
		hide(self.velo_quad);
		hide(self.altimeter_quad);
		ControlHandler.hideControls();
		gameStuffHidden = 2;
	}
	
	/// <summary>
	/// Brings back the radar, speedometer and altimeter and the controls. hard is passed on to
	/// ControlHandler.showControls: only a hard show brings back controls that a hard hide took
	/// away (the seaplane's boarding); a plain show, as after a hint, leaves those down.
	/// </summary>
	public static void showGameStuff(bool hard = false) {
		show(self.radar_quad);
		show(self.velo_quad);
		show(self.altimeter_quad);
		ControlHandler.showControls(hard);
		gameStuffHidden = 0;
	}
}
