namespace TerrainComposer2{
	/// <summary>
	/// Defines the default transform behaviour in stamp mode
	/// </summary>
	public enum PresetMode{
		/// <summary>
		/// Offset is Terrain z-origin, transform is independent rotation and scale
		/// </summary>
		Default,
		/// <summary>
		/// Offset is i axis origin, transform is (Rotate,Fill,Center)
		/// </summary>
		StampMode
	}
}
