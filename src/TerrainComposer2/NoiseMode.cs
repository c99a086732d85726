/*
 * Four noise modes, from TextureLookup (0) through Value (3).
 */
namespace TerrainComposer2{
	public enum NoiseMode{
		TextureLookup,
		Normal,
		Simplex,
		Value
	}
}
