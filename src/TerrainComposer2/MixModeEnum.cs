using UnityEngine;

namespace TerrainComposer2 {
	/// <summary>
	/// Two mix modes: Group (0) and Single (1).
	/// </summary>
	public enum MixModeEnum{
		Group,Single
	}
}
