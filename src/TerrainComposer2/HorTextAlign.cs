/*
 * Horizontal text alignment, ordered Left 0, Right 1, Center 2.
 */
using UnityEngine;

namespace TerrainComposer2{
	public enum HorTextAlign {
		Left,Right,Center,
	}
}
