using UnityEngine;

/// <summary>
/// Keeps track of the menu on screen. The menus start active so each can set its self in Awake;
/// Start hides them all before the intro is shown.
/// </summary>
public class MooManager : MonoBehaviour {
	public static MooManager self;
	
	public MooMenu currentMenu;
	
	/// <summary>
	/// Every menu that hideAllMenus takes down (not the back screen, which Persistent handles).
	/// </summary>
	public MooMenu[] menus;
	
	void Awake() {
		self = this;
	}
	
	void Start() {
		hideAllMenus();
	}
	
	public static void hideAllMenus() {
		foreach(MooMenu menu in self.menus) {
			menu.popDown(false);
		}
		self.currentMenu = null;
	}
}
