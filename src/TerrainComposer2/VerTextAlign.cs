using UnityEngine;

namespace TerrainComposer2{
	/// <summary>
	/// Vertical text alignment, ordered Top 0, Center 1, Bottom 2.
	/// </summary>
	public enum VerTextAlign {
		Top,Center,Bottom,
	}
}
