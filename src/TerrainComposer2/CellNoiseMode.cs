/*
 * Two cell noise settings: Fast (0) and Normal (1).
 */
namespace TerrainComposer2{
	public enum CellNoiseMode{
		Fast, Normal
	}
}
