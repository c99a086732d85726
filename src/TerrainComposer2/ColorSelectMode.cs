/*
 * Selection by one color (0) or by a color range (1).
 */
namespace TerrainComposer2{
	public enum ColorSelectMode{
		Color,ColorRange
	}
}
