using UnityEngine;

/// <summary>
/// The vehicle select (garage). Nothing opens it in this build, so it never shows.
/// </summary>
public class Moo_VSelect : MooMenu {
	public static bool isShowing = false;
}
