using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Curves made during a level are kept in one list, and LevelManager.ClearLevel drops them all.
/// </summary>
public class Bezier
{
	public static List<Bezier> beziers = new List<Bezier>();
	
	public static void clearBeziers()
	{
		beziers.Clear();
	}
}
