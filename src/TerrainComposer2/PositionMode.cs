namespace TerrainComposer2{
	/// <summary>
	/// Transform is 0, so it is the default.
	/// </summary>
	public enum PositionMode{
		/// <summary>
		/// Like transform settings in editor
		/// </summary>
		Transform,
		/// <summary>
		/// Like fakeOffset settings in editor, no rotation and scale
		/// </summary>
		Offset,
		/// <summary>
		/// Always reference active terrain, no rotation and scale
		/// </summary>
		Locked
	}
}
