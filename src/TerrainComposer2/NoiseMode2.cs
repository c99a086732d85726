/*
 * Starts at 1, so each member equals its same-named NoiseMode value.
 */
namespace TerrainComposer2{
	public enum NoiseMode2{
		Normal = 1,
		Simplex,
		Value
	}
}
