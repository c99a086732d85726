using UnityEngine;

namespace TerrainComposer2{
	/// <summary>
	/// Four stretch options, from None (0) to Screen (3).
	/// </summary>
	public enum StretchMode{
		None,Left,Right,Screen,
	}
}
