/*
 * Three image wrap choices: Mirror 0, Repeat 1, Clamp 2.
 */
namespace TerrainComposer2 {
	public enum ImageWrapMode{
		Mirror,
		Repeat,
		Clamp
	}
}
