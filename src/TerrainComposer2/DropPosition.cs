using UnityEngine;

namespace TerrainComposer2{
	// Drag and drop position
	public enum DropPosition {
		/// <summary>
		/// None is 0, so an unset value means no position.
		/// </summary>
		None, Top, Bottom, Left, Right, Center
	}

}
