namespace TerrainComposer2{
	/// <summary>
	/// Two wrap settings: continuous (0) and Clamp (1).
	/// </summary>
	public enum WrapMode{
		continuous,Clamp		
	}
}
