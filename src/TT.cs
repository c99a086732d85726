using UnityEngine;

/// <summary>
/// Text helpers for NGUI's colour markup.
/// </summary>
public static class TT {
	/// <summary>
	/// The text in red, e.g. "Caution: " becomes "[ff0000]Caution: [-]".
	/// </summary>
	public static string red(string inString) {
		return "[ff0000]" + inString + "[-]";
	}
}
