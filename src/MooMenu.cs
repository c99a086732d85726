using UnityEngine;

/// <summary>
/// One full-screen menu. At most one is MooManager's current menu; an overlay popped by the
/// manager (the back screen) remembers the menu below it and hands it back when it pops down.
/// </summary>
public class MooMenu : MonoBehaviour {
	/// <summary>
	/// Whether the AdMob banner shows while this menu is up.
	/// </summary>
	public bool showsBanner = false;
	
	MooMenu menuBelow;
	
	/// <summary>
	/// Marks this menu as popped over the current menu, which it returns to on popDown(true).
	/// </summary>
	public void set_popped_by_manager() {
		menuBelow = MooManager.self.currentMenu;
	}
	
	public void popUp() {
		gameObject.SetActive(true);
		MooManager.self.currentMenu = this;
		updateAdMob();
	}
	
	/// <summary>
	/// Hides the menu. If it was the current menu, the menu below it becomes current again when
	/// returnToMenuBelow is set; otherwise no menu is current.
	/// </summary>
	public virtual void popDown(bool returnToMenuBelow) {
		gameObject.SetActive(false);
		if(MooManager.self.currentMenu == this) {
			MooManager.self.currentMenu = returnToMenuBelow ? menuBelow : null;
		}
		menuBelow = null;
	}
	
	public void updateAdMob() {
		if(showsBanner) {
			AdHandler.showAdvert();
		} else {
			AdHandler.hideAdvert(false, false);
		}
	}
}
