namespace TerrainComposer2 {
	/// <summary>
	/// Normal is 0, so it is the default.
	/// </summary>
	public enum BlurMode {
		/// <summary>
		/// Normal mode
		/// </summary>
		Normal,
		/// <summary>
		/// Values will move outwards
		/// </summary>
		Outward,
		/// <summary>
		/// Values will move inwards
		/// </summary>
		Inward

	}
}
